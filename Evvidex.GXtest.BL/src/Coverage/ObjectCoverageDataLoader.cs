/*
 * Builds a coverage map for a model's testable, non-read-only objects and derives summary counts
 * from it. Load adds one entry per object, keyed by the object's key string. An entry starts gray
 * if the object's ignore-for-coverage property is set and red otherwise. Load then walks the call
 * trees of enabled unit tests to turn red entries those tests call yellow, and finally reorders
 * the entries by status. GetCurrentCoverageValues only counts what Load put in the map, so before
 * Load it reports zeros.
 */
namespace Evvidex.GXtest.BL.Coverage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Evvidex.GXtest.BL.GeneXusWrapper;
    using Evvidex.GXtest.BL.Package;
    using static Evvidex.GXtest.BL.Package.Properties;
    using static Evvidex.GXtest.Common.Misc.Enums;
    using Artech.Architecture.Common.Objects;
    using Artech.Common.Properties;
    using Artech.Genexus.Common.Objects;

    public class ObjectCoverageDataLoader
    {
        private readonly KBModel model;

        private List<KBObject> objects = new List<KBObject>();

        /// <summary>
        /// Add on this map throws on a repeated key, so a second Load on the same loader fails as
        /// soon as it meets an object it already added.
        /// </summary>
        private Dictionary<string, ObjectCoverageData> cvgData = new Dictionary<string, ObjectCoverageData>();

        public ObjectCoverageDataLoader(KBModel model)
        {
            this.model = model;
        }

        public Dictionary<string, ObjectCoverageData> Load()
        {
            this.objects = ObjectHandler.GetNotReadOnlyTestableObjects(this.model).ToList();

            // Create color list
            foreach (KBObject kbObject in this.objects)
            {
                ObjectCoverageData data = new ObjectCoverageData(kbObject);

                string key = kbObject.Key.ToString();
                bool ignoreForCoverage = kbObject.GetPropertyValue<bool>(KBObjects.IgnoreForTestCoveragePropertyName);

                data.Status = ignoreForCoverage ? CoverageStatus.Gray : CoverageStatus.Red;

                this.cvgData.Add(key, data);
            }

            // Evaluate impact of each test in the coverage colors
            this.FindAndTraverseCallTrees();

            // Sort test, error first
            this.SortData();

            return this.cvgData;
        }

        private void SortData()
        {
            // Rebuilds the map in status order: red 0, yellow 1, gray 2, anything else 3. OrderBy
            // is stable, so entries with equal status keep the order in which Load added them.
            this.cvgData = this.cvgData.OrderBy(x => x.Value.Status == CoverageStatus.Red
                                                         ? 0 /* If coverage is 0 coloring is red so it has to be first */
                                                         : x.Value.Status == CoverageStatus.Yellow
                                                               ? 1 /* Second to the red ones */
                                                               : x.Value.Status == CoverageStatus.Gray
                                                                     ? 2
                                                                     : 3 /* Green */
                                      ).ToDictionary(x => x.Key, x => x.Value);
        }

        private void FindAndTraverseCallTrees()
        {
            CallTreeGetter callTreeGetter = new CallTreeGetter(this.model, x => ObjectHandler.IsTestableObject(x));

            foreach (Procedure program in TestObjectsHelper.GetEnabledUnitTestObjects(this.model))
            {
                // Only the direct Children of each test's call tree root are checked; an object
                // reached only deeper in the tree is not marked by this loop.
                foreach (TreeNode<KBObject> item in callTreeGetter.GetCallTree(program, false, 1).Children)
                {
                    if (this.cvgData.ContainsKey(item.Item.Key.ToString()))
                    {
                        // Only red moves to yellow, so an ignored gray object stays gray even when
                        // a test calls it, and an object called by several tests is simply marked
                        // once.
                        if (this.cvgData[item.Item.Key.ToString()].Status == CoverageStatus.Red)
                        {
                            this.cvgData[item.Item.Key.ToString()].Status = CoverageStatus.Yellow;
                        }
                    }
                }
            }
        }

        public (int coverage, int totalTestables, int tested, int ignored) GetCurrentCoverageValues()
        {
            int tested = this.cvgData.Count(x => x.Value.Status == CoverageStatus.Yellow);
            // The testable total is red plus yellow, which leaves gray out; for example 3 yellow
            // and 1 red give 3 / 4 * 100 = 75.
            int totalTestables = this.cvgData.Count(x => x.Value.Status == CoverageStatus.Red) + tested;
            int ignored = this.cvgData.Count(x => x.Value.Status == CoverageStatus.Gray);

            // A zero total returns 0 instead of dividing by zero. Math.Round rounds halves to
            // even, so 2 of 3 gives 66.67 and becomes 67, while 1 of 8 gives 12.5 and becomes 12.
            return (
                totalTestables == 0 ? 0 : (int)System.Math.Round((double)tested / totalTestables * 100),
                totalTestables,
                tested,
                ignored
            );
        }
    }
}
