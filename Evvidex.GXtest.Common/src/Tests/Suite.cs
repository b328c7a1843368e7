/*
 * Groups named tests with retry and continue-on-error settings and the names of set-up and
 * tear-down objects.
 */
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Tests
{
    public class Suite
    {
        public string Name { get; set; }
        public uint RetriesOnError { get; set; } = 0;
        public bool ContinueOnError { get; set; } = true;
        public string SetUpObjectName { get; set; }
        public string TearDownObjectName { get; set; }
        public List<Test> Tests { get; set; } = new List<Test>();

        public void AddTest(Test test)
        {
            // Tests has a public setter and can be set to null, so the list is recreated before
            // adding.
            if (this.Tests == null)
            {
                this.Tests = new List<Test>();
            }
            this.Tests.Add(test);
        }
    }
}
