using System;
using System.Linq;

namespace Evvidex.GXtest.Common.Results.Tests
{
    public class UITestResult : TestResult
    {
        public Misc.Enums.Browser Browser { get; set; }

        public UITestResult()
        {
            Items = new System.Collections.Generic.List<Item>();
            Status = true;
            Error = "";
            ErrorMsg = "";
        }

        public override void UpdateResult()
        {
            if (!Status)
            {
                Result = Common.Misc.Enums.ResultType.EXCEPTION;
            }
            else if (Items == null || Items.Count == 0)
            {
                Result = Common.Misc.Enums.ResultType.WARNING;
            }
            else if (Items.Any(step => step.Result == Common.Misc.Enums.ResultType.ERROR || step.Result == Common.Misc.Enums.ResultType.EXCEPTION))
            {
                Result = Common.Misc.Enums.ResultType.ERROR;
            }
            else if (Items.Any(step => step.Result == Common.Misc.Enums.ResultType.WARNING))
            {
                Result = Common.Misc.Enums.ResultType.WARNING;
            }
            else
            {
                Result = Common.Misc.Enums.ResultType.OK;
            }
        }

        public UnitTestResult ToUnitTestResult()
        {
            UnitTestResult res = new UnitTestResult
            {
                Name = Name,
                Status = Status,
                Result = Result,
                StartedAt = StartedAt,
                ElapsedTime = ElapsedTime,
                Error = Error,
                ErrorMsg = ErrorMsg,
                Coverage = Coverage,
                Items = Items
            };
            return res;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            UITestResult test = (UITestResult)obj;
            bool equals = base.Equals(obj)
                && Browser == test.Browser;

            return equals;
        }

        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder("==> " + Common.Results.Tests.Messages.TestResultFor + " " + Name + " <==" + Environment.NewLine);
            stringBuilder.AppendLine($"{Common.Results.Tests.Messages.Browser}: {Browser}");
            if (Status)
            {
                stringBuilder.AppendLine($"{Common.Results.Tests.Messages.Result}: {Result} {(Items.Count > 0 ? "." : ". (" + Common.Results.Tests.Messages.NoAssertsExec + ")")}");
            }
            else
            {
                stringBuilder.AppendLine($"{Common.Results.Tests.Messages.ResultFailedExceptionOccured}: {ErrorMsg}");
                stringBuilder.AppendLine($"{Common.Results.Tests.Messages.ErrorStack}: {Error}");
            }
            stringBuilder.AppendLine($"{Common.Results.Tests.Messages.StartedAt}: {StartedAt}");
            stringBuilder.AppendLine($"{Common.Results.Tests.Messages.ElapsedTime}: {ElapsedTime} ms");
            if (Items != null)
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(string.Format(Common.Results.Tests.Messages.AssertionsResult, TotalAssertions, AssertionsFailed));
                stringBuilder.AppendLine(string.Format(Common.Results.Tests.Messages.CommandsResult, TotalCommands, CommandsFailed));
                foreach (Item item in Items)
                {
                    stringBuilder.AppendLine(item.ToString());
                }
            }
            return stringBuilder.ToString();
        }

        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                int hash = -1289267259;
                hash = hash * -1521134295 + base.GetHashCode();
                hash = hash * -1521134295 + Browser.GetHashCode();
                return hash;
            }
        }
    }
}
