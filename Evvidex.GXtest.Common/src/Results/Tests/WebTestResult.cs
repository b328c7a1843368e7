using System;
using System.Text;
using System.Xml.Serialization;
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Results.Tests;

using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results.Tests
{
	/// <summary>
	/// This class represents a test result with all the specific data but classified by the
	/// steps the test have executed.
	/// </summary>
	[Serializable]
	public class WebTestResult : TestResult
	{
		#region Properties

		/// <summary>
		/// Browser instance in where the test has been executed.
		/// </summary>
		public Browser Browser { get; set; }

		/// <summary>
		/// Browser version.
		/// </summary>
		public string BrowserVersion { get; set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public WebTestResult()
		{
			Items = new System.Collections.Generic.List<Item>();
			ErrorStack = string.Empty;
			ErrorMsg = String.Empty;
		}


		public WebTestResult(GenericTestResult generic)
		{
			Name = generic.Name;
			Result = generic.Result;
			this.Start = generic.Start ?? DateTime.MinValue;
			this.End = generic.End ?? DateTime.MinValue;
			ElapsedTime = generic.ElapsedTime;
			ContinueOnError = generic.ContinueOnError;
			ErrorMsg = generic.ErrorMsg;
			ErrorStack = generic.ErrorStack;
			RetriesOnError = generic.RetriesOnError;
			RetriesMade = generic.RetriesMade;
			Browser = string.IsNullOrEmpty(generic.Browser) ? Browser.Unknown : (Browser)Enum.Parse(typeof(Browser), generic.Browser);
			BrowserVersion = generic.BrowserVersion;

			Items = new System.Collections.Generic.List<Item>();
			if (generic.Steps != null)
			{
				generic.Steps.ForEach(s => Items.Add(Converter.ConvertToSpecificResult(s)));
			}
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
			StringBuilder sb = new StringBuilder("==> " + Messages.TestResultFor + " " + Name + " <=="
				+ Environment.NewLine);
			sb.AppendLine(string.Format("{0}: {1}", Messages.Browser, Browser));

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

			if (Items != null)
			{
				sb.AppendLine();
				sb.AppendLine(string.Format(Messages.AssertionsResult, TotalAssertions, AssertionsFailed));
				sb.AppendLine(string.Format(Messages.CommandsResult, TotalCommands, CommandsFailed));

				foreach (Item item in Items)
				{
					sb.AppendLine(item.ToString());
				}
			}

			return sb.ToString();
		}

		#endregion Object

		#endregion Methods
	}
}
