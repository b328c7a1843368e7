/*
 * Holds, as settable properties, the inputs of one test-generation run: the model, target object,
 * test procedure, data provider and SDT, the combination algorithm, the value source,
 * per-parameter value lists, a test-case count, a separator and a Rest flag.
 */
using System.Collections.Generic;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;

namespace Evvidex.GXtest.BL.TestGen.DataTypes
{
    public class TestGenData
    {
        public KBModel Model { get; set; }
        public KBObject Target { get; set; }
        public Procedure Test { get; set; }
        public DataProvider DataProvider { get; set; }
        public SDT SDT { get; set; }
        public Evvidex.GXtest.Common.Misc.Enums.CombinationAlgorithm Algorithm { get; set; }
        public Evvidex.GXtest.Common.Misc.Enums.TestGenSource ValuesSource { get; set; }
        /// <summary>
        /// Starts as an empty outer list, so rows can be added without a null check.
        /// </summary>
        public List<List<string>> ParameterValues { get; set; } = new List<List<string>>();
        public uint TestCasesCount { get; set; }
        /// <summary>
        /// Defaults to a comma.
        /// </summary>
        public char Separator { get; set; } = ',';
        public bool Rest { get; set; }
    }
}
