/*
 * Defines serializable records of a test run: GenericStep for one executed step and
 * GenericTestResult for one test with its steps, mapped to the XML elements Step and TestResult. A
 * step carries its command text, outcome, expected and obtained values, attachment paths and
 * timing. A test's Result is a stored field derived from its steps by UpdateResult, so it has to
 * be recomputed whenever Steps changes.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results
{
    [XmlRoot("Step")]
    public class GenericStep
    {
        /// <summary>
        /// Builds NameAndParams from both parts, so ("Click", "btn1") gives "Click(btn1)"; the step
        /// starts as an ERROR command until a result is assigned, and Elapsed stays 0.
        /// </summary>
        public GenericStep(string name, string parameters)
        {
            Type = ItemType.Command;
            Result = ResultType.ERROR;
            Name = name;
            NameAndParams = name + "(" + parameters + ")";
            Expected = string.Empty;
            Obtained = string.Empty;
            Screenshot = string.Empty;
            Html = string.Empty;
            Info = string.Empty;
            SourceLine = string.Empty;
            LineNumber = 0;
        }

        /// <summary>
        /// Takes the full call text and derives Name from it, so "Click(btn1)" keeps that text and
        /// gets Name "Click".
        /// </summary>
        public GenericStep(string nameAndParameters)
        {
            Type = ItemType.Command;
            Result = ResultType.ERROR;
            Name = GetCommandName(nameAndParameters);
            NameAndParams = nameAndParameters;
            Expected = string.Empty;
            Obtained = string.Empty;
            Screenshot = string.Empty;
            Html = string.Empty;
            Info = string.Empty;
            SourceLine = string.Empty;
            LineNumber = 0;
        }

        /// <summary>
        /// Used by XmlSerializer; Type and Result keep their enum defaults here rather than Command
        /// and ERROR.
        /// </summary>
        public GenericStep()
        {
            Name = string.Empty;
            NameAndParams = string.Empty;
            Expected = string.Empty;
            Obtained = string.Empty;
            Screenshot = string.Empty;
            Html = string.Empty;
            Info = string.Empty;
            SourceLine = string.Empty;
            LineNumber = 0;
        }

        public ItemType Type { get; set; }

        public string Name { get; set; }

        public string NameAndParams { get; set; }

        public ResultType Result { get; set; }

        public string Expected { get; set; }

        public string Obtained { get; set; }

        public string Screenshot { get; set; }

        public string Html { get; set; }

        public string Info { get; set; }

        public int Elapsed { get; set; }

        public string SourceLine { get; set; }

        /// <summary>
        /// Nullable so a step can carry no line number, although every constructor sets it to 0.
        /// </summary>
        public int? LineNumber { get; set; }

        /// <summary>
        /// Returns everything before the first "(", so "Type(a(b))" gives "Type" and text without a
        /// parenthesis, such as "Wait", comes back unchanged.
        /// </summary>
        internal static string GetCommandName(string nameAndParameters)
        {
            if (!nameAndParameters.Contains("("))
            {
                return nameAndParameters;
            }
            return nameAndParameters.Split('(')[0];
        }

        /// <summary>
        /// Only command steps produce text; Standard and Verify give "Click(btn1) OK took 120ms",
        /// Function adds ". Returned " plus Obtained, and every other step type or family gives an
        /// empty string.
        /// </summary>
        public string ToCustomString(CommandType commandFamily)
        {
            if (Type == ItemType.Command)
            {
                if (commandFamily == CommandType.Standard || commandFamily == CommandType.Verify)
                {
                    return $"{NameAndParams} {Result} took {Elapsed}ms";
                }
                else if (commandFamily == CommandType.Function)
                {
                    return $"{NameAndParams} {Result} took {Elapsed}ms. Returned {Obtained}";
                }
            }
            return string.Empty;
        }
    }
    [XmlRoot("TestResult")]
    public class GenericTestResult
    {
        /// <summary>
        /// Public fields rather than properties; XmlSerializer writes them all, and Start and End
        /// are omitted when null.
        /// </summary>
        public TestType TestType;
        public string Name = string.Empty;
        public ResultType Result = ResultType.WARNING;
        public bool ContinueOnError = true;
        public string ErrorMsg = string.Empty;
        public string ErrorStack = string.Empty;
        public System.DateTime? Start;
        public System.DateTime? End;
        public uint RetriesMade;
        public uint RetriesOnError;
        public string Browser = string.Empty;
        public string BrowserVersion = string.Empty;
        public long ElapsedTime;
        /// <summary>
        /// Written as a Steps element holding one Step element per GenericStep.
        /// </summary>
        [XmlArrayItem(ElementName = "Step")]
        public System.Collections.Generic.List<GenericStep> Steps;

        public GenericTestResult()
        {
        }

        /// <summary>
        /// A skipped test copies only its identity and retry settings from the Test, leaving Steps,
        /// Start and End null.
        /// </summary>
        public static GenericTestResult SkippedTestResult(Execution.Test test)
        {
            return new GenericTestResult
            {
                Name = test.Name,
                ContinueOnError = test.ContinueOnError,
                Result = ResultType.SKIPPED,
                RetriesOnError = test.RetriesOnError,
                TestType = test.TestType,
            }; 
        }

        /// <summary>
        /// Takes the worst step outcome in the order EXCEPTION, ERROR, WARNING, then OK, so steps
        /// OK, WARNING and ERROR give ERROR; a test with no steps counts as WARNING, not OK.
        /// </summary>
        public void UpdateResult()
        {
            if (Steps == null || Steps.Count==0)
            {
                Result = ResultType.WARNING;
                return;
            }

            if (Steps.Exists(x => x.Result == ResultType.EXCEPTION))
            {
                Result = ResultType.EXCEPTION;
                return;
            }
            if (Steps.Exists(x => x.Result == ResultType.ERROR))
            {
                Result = ResultType.ERROR;
                return;
            }
            if (Steps.Exists(x => x.Result == ResultType.WARNING))
            {
                Result = ResultType.WARNING;
                return;
            }
            Result = ResultType.OK;
        }
    }
}
