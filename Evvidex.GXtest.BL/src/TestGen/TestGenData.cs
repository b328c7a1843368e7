/*
 * Carries the inputs and results of test generation: the model, target object, generated unit
 * test, data provider and SDT, value separator, combination algorithm, value source, per-parameter
 * value lists and test case count. The separator defaults to a comma.
 */
using System.Collections.Generic;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;

namespace Evvidex.GXtest.BL.TestGen
{
    public class TestGenData
    {
        public KBModel Model { get; set; }
        public KBObject Target { get; set; }
        public Procedure UnitTest { get; set; }
        public DataProvider DataProvider { get; set; }
        public SDT SDT { get; set; }
        public char Separator { get; set; } = ',';
        public CombinationAlgorithm Algorithm { get; set; }
        public TestGenSource ValuesSource { get; set; }
        public List<List<string>> ParameterValues { get; set; }
        public uint TestCasesCount { get; set; }

        public TestGenData()
        {
            // Starts with an empty list so callers can add parameter value lists without checking
            // for null.
            ParameterValues = new List<List<string>>();
        }

    }
}
