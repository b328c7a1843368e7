using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvidex.GXtest.Common.Utils
{
    public static class ListUtils
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Joins the items of the list with the given separator between them
        /// </summary>
        public static string ToString(List<string> list, string separator)
        {
            if (list == null)
            {
                return string.Empty;
            }
            return string.Join(separator, list);
        }

        /// <summary>
        /// Puts the items of the list in random order
        /// </summary>
        public static void Shuffle<T>(List<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T aux = list[i];
                list[i] = list[j];
                list[j] = aux;
            }
        }

        /// <summary>
        /// Returns the name if it is not used yet; else the name followed by the type name, and a number if that is used too
        /// </summary>
        public static string GetNameUnused(string name, string typeName, List<string> usedNames)
        {
            bool isUsed(string candidate) => usedNames.Any(used => string.Equals(used, candidate, StringComparison.OrdinalIgnoreCase));

            if (!isUsed(name))
            {
                return name;
            }
            string baseName = name + typeName;
            string newName = baseName;
            for (int i = 1; isUsed(newName); i++)
            {
                newName = baseName + i;
            }
            return newName;
        }
    }
}
