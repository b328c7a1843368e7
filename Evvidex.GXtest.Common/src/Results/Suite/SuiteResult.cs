using System;
using System.Collections.Generic;
using System.Text;
using Evvidex.GXtest.Common.Results.Tests;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results.Suite
{
	[Serializable]
	public class SuiteResult : RunnableResult
	{
		#region Properties

		/// <summary>
		/// Test results.
		/// </summary>
		public List<TestResult> Tests { get; set; } = new List<TestResult>();


		public string TeardownObjectName
		{
			get; set;
		}

		public string SetupObjectName
		{
			get; set;
		}
		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public SuiteResult()
		{
		}

		#endregion Constructors

		#region Methods

		#region Object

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
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("===> Suite result for " + Name + " <===");

			if (Result != ResultType.EXCEPTION)
			{
				sb.AppendLine(string.Format("{0}: {1} {2}", Messages.Result, Result, Tests.Count > 0 ? "." : ". (" + Messages.NoTestsExec + ")"));
			}
			else
			{
				sb.AppendLine(Messages.ResultFailedExceptionOccurred + ": " + ErrorMsg);
				sb.AppendLine(Messages.ErrorStack + ": " + ErrorStack);
			}
			sb.AppendLine(string.Format("{0}: {1}", Messages.Retries, RetriesMade));
			sb.AppendLine(string.Format("{0}: {1}", Messages.Start, Start));
			sb.AppendLine(string.Format("{0}: {1}", Messages.End, End));

			if (!string.IsNullOrEmpty(SetupObjectName))
			{
				sb.AppendLine(Messages.SetupObject + ": " + SetupObjectName);
			}

			if (!string.IsNullOrEmpty(TeardownObjectName))
			{
				sb.AppendLine(Messages.TeardownObject + ": " + TeardownObjectName);
			}

			foreach (TestResult result in Tests)
			{
				sb.AppendLine(result.ToString());
			}

			return sb.ToString();
		}

		#endregion Object

		#endregion Methods
	}
}
