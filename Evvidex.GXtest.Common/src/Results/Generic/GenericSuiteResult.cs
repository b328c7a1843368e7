/*
 * Holds one suite's result in XML-serializable form. SkippedSuiteResult builds a SKIPPED result
 * from a suite definition. UpdateResult derives Result from the contained test results.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Evvidex.GXtest.Common.Execution;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results.Generic
{
	[XmlRoot("SuiteResult")]
	public class GenericSuiteResult
	{
		#region Properties

		/// <summary>
		/// Defaults to WARNING, the same value UpdateResult assigns when there are no test results.
		/// </summary>
		public ResultType Result { get; set; } = ResultType.WARNING;
		public string Name { get; set; }
		public bool ContinueOnError { get; set; } = true;
		public string ErrorMsg { get; set; } = string.Empty;
		public string ErrorStack { get; set; } = string.Empty;
		public DateTime? Start { get; set; }
		public DateTime? End { get; set; }
		public uint RetriesMade { get; set; }
		public uint RetriesOnError { get; set; }

		[XmlArrayItem(ElementName = "TestResult")]
		public List<GenericTestResult> TestResults { get; set; } = new List<GenericTestResult>();

		public string TearDownObjectName { get; set; }
		public string SetUpObjectName { get; set; }
		#endregion Properties

		#region Constructors

		public GenericSuiteResult()
		{
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Copies the suite's settings and adds one skipped test result for each iteration of each
		/// test. A test with Iterations of 3 yields three entries. A null Tests list gives an empty
		/// list.
		/// </summary>
		public static GenericSuiteResult SkippedSuiteResult(Execution.Suite suite)
		{
			List<GenericTestResult> skippedTests = new List<GenericTestResult>();
			if (suite.Tests != null)
			{
				foreach (Test test in suite.Tests)
				{
					for (int i = 1; i <= test.Iterations; i++)
					{
						GenericTestResult result = GenericTestResult.SkippedTestResult(test);
						skippedTests.Add(result);
					}
				}
			}

			return new GenericSuiteResult
			{
				Name = suite.Name,
				Result = ResultType.SKIPPED,
				ContinueOnError = suite.ContinueOnError,
				RetriesMade = 0,
				SetUpObjectName = suite.SetUpObjectName,
				TearDownObjectName = suite.TearDownObjectName,
				RetriesOnError = suite.RetriesOnError,
				TestResults = skippedTests
			};
		}

		/// <summary>
		/// Picks the most severe outcome in the order EXCEPTION, ERROR, WARNING, else OK, so
		/// results OK, WARNING, ERROR give ERROR. SKIPPED results match none of these checks, so an
		/// all-SKIPPED list gives OK.
		/// </summary>
		public void UpdateResult()
		{
			if (TestResults == null || TestResults.Count == 0)
			{
				this.Result = ResultType.WARNING;
				return;
			}

			if (TestResults.Exists(x => x.Result == ResultType.EXCEPTION))
			{
				this.Result = ResultType.EXCEPTION;
				return;
			}
			if (TestResults.Exists(x => x.Result == ResultType.ERROR))
			{
				this.Result = ResultType.ERROR;
				return;
			}
			if (TestResults.Exists(x => x.Result == ResultType.WARNING))
			{
				this.Result = ResultType.WARNING;
				return;
			}
			this.Result = ResultType.OK;
		}

		#endregion Methods

	}
}
