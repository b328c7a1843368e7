/*
 * Adds the shared fields of executed steps (a display string with parameters, a source line and
 * its number) on top of Item. Assertion and Command derive from it, and their Equals and
 * GetHashCode chain through these versions and on to Item.
 */
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results
{
    [Serializable]
    public abstract class Step : Item
    {
        public string NameAndParams { get; set; }
        public string SourceLine { get; set; }
        public int LineNumber { get; set; }
        
        /// <summary>
        /// Equal only for the same runtime type with matching Name, Result, NameAndParams,
        /// SourceLine and LineNumber.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Step other = (Step)obj;
            return base.Equals(obj) && this.NameAndParams == other.NameAndParams && this.SourceLine == other.SourceLine && this.LineNumber == other.LineNumber;
        }

        public override int GetHashCode()
        {
            var hashCode = 1303546043;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(NameAndParams);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SourceLine);
            hashCode = hashCode * -1521134295 + LineNumber.GetHashCode();
            return hashCode;
        }
    }
}
