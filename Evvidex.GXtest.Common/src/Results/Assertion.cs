/*
 * Models one assertion step: the kind of comparison, the expected and obtained values, and an
 * error message. The parameterless constructor, which XmlSerializer needs, starts the strings
 * empty. The other constructor copies a GenericStep, turning its Info into ErrorMsg and mapping
 * its item type to an AssertionType. Equality and hashing extend the Step versions with the
 * assertion's own fields, and ToString renders a multi-line summary.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results
{
    [Serializable]
    public class Assertion : Step
    {
        public AssertionType Type { get; set; }
        public string Expected { get; set; }
        public string Obtained { get; set; }
        public string ErrorMsg { get; set; }        

        /// <summary>
        /// Every string starts empty rather than null; Type and Result keep their enum defaults.
        /// </summary>
        public Assertion()
        {
            Expected = String.Empty;
            Obtained = String.Empty;
            ErrorMsg = String.Empty;
            SourceLine = String.Empty;
            Name = String.Empty;
            NameAndParams = String.Empty;
        }

        public Assertion(GenericStep generic)
        {
            this.Expected = generic.Expected;
            this.Obtained = generic.Obtained;
            this.ErrorMsg = generic.Info;
            this.SourceLine = generic.SourceLine;
            this.Name = generic.Name;
            this.NameAndParams = generic.NameAndParams;
            this.Type = ConvertType(generic);
            this.Result = generic.Result;
            // A missing line number in the generic step is stored as 0.
            this.LineNumber = generic.LineNumber ?? 0;
            // Must follow the Type assignment, since the check reads it; numeric values are passed
            // through RemoveZerosFromStringNumber with "." as separator.
            if (this.Type == AssertionType.NUMERIC || this.Type == AssertionType.INTEGER)
            {
                this.Expected = Utils.StringUtils.RemoveZerosFromStringNumber(this.Expected, ".");
                this.Obtained = Utils.StringUtils.RemoveZerosFromStringNumber(this.Obtained, ".");
            }
        }

        /// <summary>
        /// Maps the four assertion item types one to one; any other type, Command included, throws,
        /// so only assertion steps may reach the converting constructor.
        /// </summary>
        private static AssertionType ConvertType(GenericStep generic)
        {
            switch (generic.Type)
            {
                case ItemType.Bool:
                    return AssertionType.BOOL;
                case ItemType.True:
                    return AssertionType.TRUE;
                case ItemType.Numeric:
                    return AssertionType.NUMERIC;
                case ItemType.String:
                    return AssertionType.STRING;
                default:
                    throw new Exception("Unexpected item type " + generic.Type.ToString());
            }
        }

        /// <summary>
        /// Any exception during comparison is reported as not equal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                Assertion other = (Assertion)obj;
                // The cast does not change dispatch: Step.Equals still runs, repeating the runtime
                // type check and comparing Name, Result, NameAndParams, SourceLine and LineNumber.
                return base.Equals((Step)other) && 
                        this.Expected == other.Expected && 
                        this.Obtained == other.Obtained && 
                        this.ErrorMsg == other.ErrorMsg && 
                        this.Type == other.Type;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Multiply-and-add over the Step hash and the same fields Equals compares, so equal
        /// assertions hash alike; EqualityComparer tolerates null strings.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1404593347;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode(); 
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Expected);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Obtained);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ErrorMsg);
            return hashCode;
        }

        /// <summary>
        /// The Info line is added only when the result is not SUCCESS.
        /// </summary>
        public override string ToString()
        {
            return "-> " + Messages.Assertion + ":" + Type.ToString() + Environment.NewLine 
                + Messages.Result + ": " + Result.ToString() + Environment.NewLine 
                + Messages.Expected + ": " + Expected + Environment.NewLine 
                + Messages.Obtained + ": " + Obtained + Environment.NewLine 
                + (Result == ResultType.SUCCESS ? string.Empty : Messages.Info + ": " + ErrorMsg + Environment.NewLine);
        }
    }
}
