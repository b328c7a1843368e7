/*
 * Base of every result entry, holding a name and an outcome. Equality requires the same runtime
 * type, so a Command never equals an Assertion even with matching Name and Result, and the hash
 * combines those two fields.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results
{
    [Serializable]
    public abstract class Item
    {
        public string Name { get; set; }
        public ResultType Result { get; set; }

        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Item other = (Item)obj;
            return this.Name == other.Name && this.Result == other.Result;
        }

        public override int GetHashCode()
        {
            var hashCode = 1886149178;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            hashCode = hashCode * -1521134295 + Result.GetHashCode();
            return hashCode;
        }
    }
}
