/*
 * A result for REST tests. The parameterless constructor gives an empty WARNING result with empty
 * strings. The other copies a GenericTestResult field by field and converts each generic step to
 * an Assertion or Command through Converter.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results.Tests
{
    [Serializable]
    public class RestTestResult : TestResult
    {
        public RestTestResult()
        {
            Items = new List<Item>();
            ErrorStack = String.Empty;
            ErrorMsg = String.Empty;
            // A fresh result reads WARNING until a real outcome is set.
            Result = ResultType.WARNING;
            Name = String.Empty;
        }

        public RestTestResult(GenericTestResult generic)
        {
            Name = generic.Name;
            Result = generic.Result;
            // Missing times fall back to DateTime.MinValue.
            Start = generic.Start  ?? DateTime.MinValue;
            End = generic.End ?? DateTime.MinValue;
            ElapsedTime = generic.ElapsedTime;
            ContinueOnError = generic.ContinueOnError;
            ErrorMsg = generic.ErrorMsg;
            ErrorStack = generic.ErrorStack;            
            RetriesOnError = generic.RetriesOnError;
            RetriesMade = generic.RetriesMade;
            Items = new List<Item>();

            // With no steps Items stays an empty list; an unsupported step type makes the
            // converter throw out of this constructor.
            if (generic.Steps != null) {

                generic.Steps
                    .ForEach(s => Items.Add(Converter.ConvertToSpecificResult(s)));
            }
        }
    }
}
