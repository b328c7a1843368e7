/*
 * Provides the shared state and helpers for source matchers. The base class keeps the test
 * procedure, the executed steps, and two lists that subclasses fill from the parsed source.
 * SourceCodeMatcherUtils turns parser argument nodes into text and scores a source argument
 * against a recorded value. StepSourceData stores a found call's name, argument texts and
 * position.
 */
using System;
using System.Collections.Generic;
using Artech.Architecture.Language.Parser.Objects;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Utils;
using Artech.Genexus.Common.Objects;

namespace Evvidex.GXtest.UI.Utils.SourceCodeMatcher
{
public class SourceCodeMatcher
{
	protected readonly Procedure test;
	/// <summary>
	/// Holds the caller's list reference; assertions are located in it by their order.
	/// </summary>
	protected readonly List<Item> executedSteps;
	// step used in the source code
	protected List<StepSourceData> sourceAllSteps = new List<StepSourceData>();
	/// <summary>
	/// Subset of the source steps whose name matches the assertion being located.
	/// </summary>
	protected List<StepSourceData> sourceSameStepsByName = new List<StepSourceData>();

	public SourceCodeMatcher(Procedure test, List<Item> steps)
	{
		this .test = test;
		executedSteps = steps;
	}
}

public static class SourceCodeMatcherUtils
{
	public static string GetText(IParserObjectBase parameter)
	{
		return parameter switch
		{
			IParserConstant constant => constant.Text,
			IParserListItem item => item.Content.ToString(),
			IParserObjectCall _ => parameter.Data.ToString(), // Used by assert functions like GXtest.AssertReal(Random(), Random(), 2)
			IParserObjectPEM _ => parameter.Data.ToString(), // Used by assert functions like GXtest.AssertReal(Random(), Random(), 2)
			_ => parameter.Data.ToString()
		};
	}

	/// <summary>
	/// A null collection yields an empty list, so indexing Parameters later throws.
	/// </summary>
	public static List<string> GetParameters(IParserObjectBaseCollection parameters)
	{
		var result = new List<string>();
		if (parameters != null)
			foreach (var parameter in parameters)
				result.Add(GetText(parameter));

		return result;
	}

	/// <summary>
	/// Only literals can contradict a recorded value. A non-literal gets a neutral 3, below a
	/// confirmed literal's 10, and 0 tells the caller to discard the candidate.
	/// </summary>
	public static int Rank(string expression, string literal, AssertionType assertionType)
	{
		if (IsLiteralValue(expression, assertionType))
		{
			if(AreEquivalentLiterals(expression, literal, assertionType))
				return 10;
			else
				return 0;
		}
		else
		{
			return 3;
		}
	}

	private static bool IsLiteralValue(string expression, AssertionType assertionType)
	{
		switch (assertionType)
		{
			case AssertionType.StringAssertion:
				return StringUtils.IsLiteralString(expression);
			case AssertionType.NumericAssertion:
			case AssertionType.RealAssertion:
				// Any text that parses as a double counts as a numeric literal.
				return double.TryParse(expression, out _);
			case AssertionType.BoolAssertion:
			case AssertionType.GeneralAssertion:
				return StringUtils.IsLiteralBoolean(expression);
			default:
				return false;
		}
	}

	private static bool AreEquivalentLiterals(string first, string second, AssertionType assertionType)
	{
		switch (assertionType)
		{
			case AssertionType.StringAssertion:
				// The source literal is canonized first, then compared exactly with the recorded
				// string.
				return second.Equals(StringUtils.CanonizeStringLiteral(first), StringComparison.InvariantCulture);
			case AssertionType.NumericAssertion:
			case AssertionType.RealAssertion:
				// Compared as doubles, so "1" and "1.0" are equivalent.
				return double.TryParse(first, out var firstNumber) && double.TryParse(second, out var secondNumber) && firstNumber == secondNumber;
			case AssertionType.BoolAssertion:
			case AssertionType.GeneralAssertion:
				// An unparseable recorded value gives false, which Rank turns into 0.
				return bool.TryParse(second, out var secondBool) && bool.Parse(first) == secondBool;
			default:
				return false;
		}
	}
}

	public class StepSourceData
	{
		public StepSourceData(string name, List<string> parameters, int row, int column)
		{
			Name = name;
			Parameters = parameters;
			this.Row = row;
			this.Column = column;
		}

		public string Name { get; set; }
		public List<string> Parameters { get; set; }
		public int Row { get; set; }
		public int Column { get; set; }
	}
}
