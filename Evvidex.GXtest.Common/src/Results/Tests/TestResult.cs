using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results.Suite;

namespace Evvidex.GXtest.Common.Results.Tests
{
	/// <summary>
	/// This class represents a test result with all the specific data but classified by the
	/// steps the test have executed.
	/// </summary>
	[Serializable]
	public abstract class TestResult : RunnableResult
	{
		#region Properties

		/// <summary>
		/// Coverage in int form.
		/// </summary>
		public int CoverageInt { get; set; } = -1;

		/// <summary>
		/// Coverage in string form.
		/// </summary>
		public string Coverage { get; set; } = string.Empty;

		/// <summary>
		/// Log that contains all steps executed during the test execution.
		/// </summary>
		public List<Item> Items { get; set; }

		/// <summary>
		/// Test Execution elapsed time.
		/// </summary>
		public long ElapsedTime { get; set; }

		/// <summary>
		/// Number total of assertions executed by the test.
		/// </summary>
		public int TotalAssertions
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				// WebAssertion or unit test assertion
				return Items.Count(c => c is Assertion);
			}
		}

		/// <summary>
		/// Number of total assertions that failed.
		/// </summary>
		public int AssertionsFailed
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				// WebAssertion or unit test assertion
				return Items.Count(
					c => c is Assertion && c.Result == ResultType.ERROR);
			}
		}

		/// <summary>
		/// Number of total assertions that passed.
		/// </summary>
		public int AssertionsPassed
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				// WebAssertion or unit test assertion
				return Items.Count(
					c => c is Assertion && c.Result == ResultType.OK);
			}
		}

		/// <summary>
		/// Number total of commands executed by the test.
		/// </summary>
		public int TotalCommands
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				return Items.Count(c => c is Command);
			}
		}

		/// <summary>
		/// Number of total commands that failed.
		/// </summary>
		public int CommandsFailed
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				return Items.Count(
					c => c is Command && c.Result == ResultType.ERROR);
			}
		}

		/// <summary>
		/// Number of total commands that passed.
		/// </summary>
		public int CommandsPassed
		{
			get
			{
				if (Items == null)
				{
					return 0;
				}

				return Items.Count(
					c => c is Command && c.Result == ResultType.OK);
			}
		}

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public TestResult()
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Verifies if an object is equal to this one.
		/// </summary>
		public override bool Equals(object obj)
		{
			try
			{
				if (obj == null || GetType() != obj.GetType())
				{
					return false;
				}

				TestResult testResult = (TestResult)obj;

				if (Name != testResult.Name
						|| ElapsedTime != testResult.ElapsedTime
						|| ErrorStack != testResult.ErrorStack
						|| ErrorMsg != testResult.ErrorMsg
						|| Result != testResult.Result
						|| Start != testResult.Start
						|| End != testResult.End)
				{
					return false;
				}

				bool ok = true;
				if (Items == null && testResult.Items == null)
				{
					return true;
				}

				// ResultsLogItem
				if (Items.Count.Equals(testResult.Items.Count))
				{
					for (int i = 0; i < Items.Count; i++)
					{
						ok &= Items[i].Equals(testResult.Items[i]);
						if (!ok)
						{
							break;
						}
					}
				}
				else
				{
					return false;
				}

				return ok;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Gets hashcode
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = -987369593;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
			hashCode = hashCode * -1521134295 + Result.GetHashCode();
			hashCode = hashCode * -1521134295 + Start.GetHashCode();
			hashCode = hashCode * -1521134295 + ElapsedTime.GetHashCode();
			hashCode = hashCode * -1521134295 + End.GetHashCode();
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ErrorMsg);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(ErrorStack);
			hashCode = hashCode * -1521134295 + EqualityComparer<List<Item>>.Default.GetHashCode(Items);
			return hashCode;
		}

		/// <summary>
		/// This method returns a string representation for this object.
		/// It is used by System.Diagnostics.Trace while creating the
		/// traces of the application.
		/// </summary>
		/// <returns>
		/// The string value of the properties of this object
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("==> " + Messages.TestResultFor + " " + Name + " <=="
				+ Environment.NewLine);

			if (Result == ResultType.EXCEPTION)
			{
				sb.AppendLine(Messages.ResultFailedExceptionOccurred + ": " + ErrorMsg);
				sb.AppendLine(Messages.ErrorStack + ": " + ErrorStack);
			}
			else
			{
				if (Result == ResultType.SKIPPED)
				{
					sb.AppendLine(string.Format("{0}: {1}", Messages.Result, Result));
					return sb.ToString();
				}

				sb.AppendLine(string.Format("{0}: {1} {2}", Messages.Result, Result, Items.Count > 0 ? "." : ". (" + Messages.NoAssertsExec + ")"));
			}
			sb.AppendLine(string.Format("{0}: {1}", Messages.Start, Start));
			sb.AppendLine(string.Format("{0}: {1}", Messages.End, End));
			sb.AppendLine(string.Format("{0}: {1} ms", Messages.ElapsedTime, ElapsedTime));
			sb.AppendLine(Messages.Coverage + ": " + (CoverageInt == -1 ? "Not measured" : Coverage + "%"));

			if (Items != null)
			{
				sb.AppendLine();
				sb.AppendLine(string.Format(Messages.AssertionsResult, TotalAssertions, AssertionsFailed));

				foreach (Item item in Items)
				{
					sb.AppendLine(item.ToString());
				}
			}

			return sb.ToString();
		}

		#endregion Methods
	}
}
