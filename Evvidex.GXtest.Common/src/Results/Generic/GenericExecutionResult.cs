/*
 * Carries the results of one execution as an XML-serializable object rooted at an ExecutionResult
 * element, with suite results and test results kept in two separate lists.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Evvidex.GXtest.Common.Execution;

namespace Evvidex.GXtest.Common.Results.Generic
{
	[XmlRoot("ExecutionResult")]
	public class GenericExecutionResult
	{
		#region Properties

		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Each list item serializes as a SuiteResult element, and both lists start empty rather
		/// than null.
		/// </summary>
		[XmlArrayItem(ElementName = "SuiteResult")]
		public List<GenericSuiteResult> SuiteResults { get; set; } = new List<GenericSuiteResult>();


		[XmlArrayItem(ElementName = "TestResult")]
		public List<GenericTestResult> TestResults { get; set; } = new List<GenericTestResult>();


		public DateTime Start { get; set; }
		
		public DateTime End { get; set; }

		public WebSettings WebSettings { get; set; }
		public RestSettings RestSettings { get; set; }

		#endregion Properties

		#region Constructors

		public GenericExecutionResult()
		{
		}

		#endregion Constructors
	}
}
