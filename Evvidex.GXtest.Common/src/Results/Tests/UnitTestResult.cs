using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Evvidex.GXtest.Common.Results.Generic;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results.Tests
{
	/// <summary>
	/// This class represents a test result with all the specific data but classified by the
	/// steps the test have executed.
	/// </summary>
	[Serializable]
	public class UnitTestResult : TestResult
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public UnitTestResult()
		{
			Items = new List<Item>();
			ErrorStack = string.Empty;
			ErrorMsg = String.Empty;
			Result = ResultType.WARNING;
			Name = String.Empty;
		}

		public UnitTestResult(GenericTestResult generic)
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

			Items = new List<Item>();
			if (generic.Steps != null)
			{
				generic.Steps.ForEach(s => Items.Add(Converter.ConvertToSpecificResult(s)));
			}
		}
		
		#endregion Constructors
	}
}
