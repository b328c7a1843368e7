using System.Collections.Generic;
using System.Linq;

namespace Evvidex.GXtest.Common.Utils
{
    public static class Pairwise
    {
        /// <summary>
        /// Generates data sets (one value per parameter, in the order of the parameters) so that every pair of values
        /// of any two parameters is in at least one data set (all-pairs). Each new data set covers first the earliest
        /// pair not covered yet, then takes for each other parameter the value that covers most pairs not covered yet.
        /// </summary>
        /// <param name="parameterValues">The values of each parameter</param>
        /// <param name="dontCareValue">The value for a parameter whose value covers no new pair in a data set;
        /// when empty, one of the parameter's own values is used, taken in turn</param>
        public static List<List<string>> GenerateDataSets(List<List<string>> parameterValues, string dontCareValue)
        {
            int count = parameterValues.Count;
            var uncovered = new HashSet<(int, int, int, int)>();
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    for (int a = 0; a < parameterValues[i].Count; a++)
                    {
                        for (int b = 0; b < parameterValues[j].Count; b++)
                        {
                            uncovered.Add((i, a, j, b));
                        }
                    }
                }
            }

            var dataSets = new List<List<string>>();
            while (uncovered.Count > 0)
            {
                // value index chosen for each parameter, -1 while not chosen
                int[] row = Enumerable.Repeat(-1, count).ToArray();
                var first = uncovered.OrderBy(p => p.Item1).ThenBy(p => p.Item3).ThenBy(p => p.Item2).ThenBy(p => p.Item4).First();
                row[first.Item1] = first.Item2;
                row[first.Item3] = first.Item4;

                for (int k = 0; k < count; k++)
                {
                    if (row[k] >= 0)
                    {
                        continue;
                    }
                    int best = -1, bestCovered = 0;
                    for (int v = 0; v < parameterValues[k].Count; v++)
                    {
                        int covered = 0;
                        for (int other = 0; other < count; other++)
                        {
                            if (other != k && row[other] >= 0 && uncovered.Contains(other < k ? (other, row[other], k, v) : (k, v, other, row[other])))
                            {
                                covered++;
                            }
                        }
                        if (covered > bestCovered)
                        {
                            best = v;
                            bestCovered = covered;
                        }
                    }
                    row[k] = best;
                }

                for (int k = 0; k < count; k++)
                {
                    if (row[k] < 0 && string.IsNullOrEmpty(dontCareValue) && parameterValues[k].Count > 0)
                    {
                        row[k] = dataSets.Count % parameterValues[k].Count;
                    }
                }

                for (int i = 0; i < count; i++)
                {
                    for (int j = i + 1; j < count; j++)
                    {
                        if (row[i] >= 0 && row[j] >= 0)
                        {
                            uncovered.Remove((i, row[i], j, row[j]));
                        }
                    }
                }

                var dataSet = new List<string>(count);
                for (int k = 0; k < count; k++)
                {
                    dataSet.Add(row[k] >= 0 ? parameterValues[k][row[k]] : dontCareValue);
                }
                dataSets.Add(dataSet);
            }

            return dataSets;
        }
    }
}
