using Evvidex.GXtest.BL.Objects;
using Artech.Common.Properties;
using Artech.Common.Properties.Types;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.BL.TestGen
{
    public class DataSet
    {
        public SDTLevelDTO Level { get; set; }
        public List<string> Values { get; set; }
    }

    public class ParamMap
    {
        /// <summary>
        /// Both constructors start Fields as an empty list, so callers can add to it without a null
        /// check. Parameter stays null with this constructor.
        /// </summary>
        internal ParamMap()
        {
            Fields = new List<SDTField>();
        }

        internal ParamMap(Parameter parameter)
        {
            Parameter = parameter;
            Fields = new List<SDTField>();
        }

        public Parameter Parameter { get; set; }
        public List<SDTField> Fields { get; set; }

        public VariableDTO Variable { get; set; }
    }

    // Represents a field of a parameter the user is importing into testgen
    // Here, the levels that represent control types (like Target and Condition in an ATR parameter)
    // are not included, as they are always targeted to different levels
    public class SDTField
    {
        public string Field { get; set; }
        public string Expected { get; set; }
        public string Msg { get; set; }
        public string Property { get; set; }
        public string SourceParamType { get; set; }

        /// <summary>
        /// Only code in this assembly can set Type, while the other fields stay writable by any
        /// caller.
        /// </summary>
        public eDBType Type { get; internal set; }
       
        public bool Initializable { get; set; }
    }
}
