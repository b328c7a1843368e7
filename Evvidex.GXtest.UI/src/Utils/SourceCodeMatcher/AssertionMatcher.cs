/*
 * Finds the row and column in a test procedure's source where a recorded assertion was written.
 * The source is parsed, and assertion calls are collected into sourceAllSteps; those whose name
 * matches the assertion go into sourceSameStepsByName. With several matches, the code first tries
 * to place the assertion by its position among the executed assertions. If that fails, it scores
 * each candidate's literal arguments against the recorded expected, obtained and error values. Any
 * exception along the way yields (-1, -1).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.BL.Framework.Helpers.Synchronization;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Language.Parser;
using Artech.Architecture.Language.Parser.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Genexus.Common.Services;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Utils;

namespace Evvidex.GXtest.UI.Utils.SourceCodeMatcher 
{
internal class AssertionMatcher : SourceCodeMatcher
{
	private Assertion assertion;
	
	public AssertionMatcher(Procedure test, List<Item> steps) : base(test, steps) {}

	/// <summary>
	/// Returns (-1, -1) when no position can be determined.
	/// </summary>
	public (int row, int column) FindAssertionPosition(Assertion assertion)
	{  
		try
		{
			// Stored in a field because the loaders, GetByIndex and RankCandidates all read it.
			this.assertion = assertion;
			
			LoadAssertionsFromSourceCode();
			
			if (sourceSameStepsByName.Count == 0) 
				return (-1, -1);

			if (sourceSameStepsByName.Count == 1) 
				return  (sourceSameStepsByName[0].Row, sourceSameStepsByName[0].Column);

			// An ArgumentOutOfRangeException from GetByIndex jumps to the catch, so ranking is
			// then skipped.
			var (row, column) = GetByIndex();
			if (row != -1)
				return (row, column);

			// If every candidate is disqualified, result[0] throws and the catch returns (-1, -1).
			var position = RankCandidates(sourceSameStepsByName);

			return (position.Row, position.Column);
		}
		catch
		{
			return (-1, -1);
		}        
	}
		
	protected void LoadAssertionsFromSourceCode() 
	{
		var parserEngine = GenexusBLServices.Language.CreateEngine() as IParserEngine2;
		var parserInfo = new ParserInfo(test.ProcedurePart);
		// Validate parses the procedure source so that Structure afterwards holds its parse tree.
		parserEngine.Validate(parserInfo, test.ProcedurePart.Source);
		var structure = parserEngine.Structure;

		switch (structure)
		{
			case IParserObjectBaseCollection collection:
				LoadAssertionsFromBaseCollection(collection);
				break;
			case IParserCommandBlock block:
				LoadAssertionsFromCodeBlock(block);
				break;
			// Any other root shape leaves both lists empty, so the caller returns (-1, -1).
			default:
				return;
		}
	}
	
	private void LoadAssertionsFromBaseCollection(IParserObjectBaseCollection baseCollection)
	{
		foreach (var objectBase in baseCollection)
		{
			if (objectBase is IParserObjectCall functionInvocation)
			{
				var name = functionInvocation.Name.ToString();
				// Any call starting with Assert or GXtest.Assert is recorded as an assertion step,
				// whatever its name.
				if (name.StartsWith("Assert", StringComparison.OrdinalIgnoreCase)
						|| name.StartsWith("GXtest.Assert", StringComparison.OrdinalIgnoreCase))
					sourceAllSteps.Add(new StepSourceData(name, 
						SourceCodeMatcherUtils.GetParameters(functionInvocation.Parameters), objectBase.Row, objectBase.CharPosition));

				// EndsWith lets a qualified call such as "GXtest.X" match an assertion named "X".
				// This check does not depend on the one above.
				if (name.EndsWith(assertion.Name, StringComparison.OrdinalIgnoreCase))
					sourceSameStepsByName.Add(new StepSourceData(name, 
						SourceCodeMatcherUtils.GetParameters(functionInvocation.Parameters), objectBase.Row, objectBase.CharPosition));
				continue;
			}

			// Assignments whose right side is a GXtest.Assert function are matched by exact name,
			// unlike the EndsWith used for plain calls.
			if (objectBase is IParserAssignment assignment 
				&& objectBase.ToString().StartsWith("GXtest.Assert", StringComparison.OrdinalIgnoreCase)
				&& assignment.Expression is IParserObjectPEM asignedFunction
				&& asignedFunction.PEMExpression is IParserFunction function)
			{
				var name = function.Name.ToString();
				sourceAllSteps.Add(new StepSourceData(name, 
					SourceCodeMatcherUtils.GetParameters(function.Parameters), objectBase.Row, objectBase.CharPosition));

				if (!name.Equals(assertion.Name, StringComparison.OrdinalIgnoreCase))
					continue;
								
				sourceSameStepsByName.Add(new StepSourceData(name, 
					SourceCodeMatcherUtils.GetParameters(function.Parameters), objectBase.Row, objectBase.CharPosition));
				continue;
			}

			// Recursing into nested blocks finds assertions inside any command block body.
			if (objectBase is IParserCommandBlock codeBlock)
			{
				LoadAssertionsFromBaseCollection(codeBlock.Body);
			}
		}
	}

	private void LoadAssertionsFromCodeBlock(IParserCommandBlock block)
	{        
		LoadAssertionsFromBaseCollection(block.Body);
	}

	/// <summary>
	/// A literal argument that disagrees with the recorded value scores 0 and drops the candidate.
	/// A matching literal scores 10, and a non-literal scores 3. For example, a matching expected
	/// literal, a variable obtained and a matching message total 23, which beats 9 for three
	/// variables. The stable sort keeps the earlier source position on ties. A candidate with too
	/// few parameters throws.
	/// </summary>
	private StepSourceData RankCandidates(List<StepSourceData> candidates)
	{
		var rankedCandidates = new List<(StepSourceData data, int rank)>();
		foreach (var candidate in candidates)
		{
			var expectedRank = SourceCodeMatcherUtils.Rank(candidate.Parameters[0], assertion.Expected, assertion.Type);
			if (expectedRank == 0)
				continue; // candidate was for another assert of the same funcion 

			var obtainedRank = SourceCodeMatcherUtils.Rank(candidate.Parameters[1], assertion.Obtained, assertion.Type);
			if (obtainedRank == 0)
				continue; // candidate was for another assert of the same funcion 

			var errorMsgRank = 0;
			if (assertion.Type != Common.Misc.Enums.AssertionType.GeneralAssertion)
			{
				errorMsgRank = SourceCodeMatcherUtils.Rank(candidate.Parameters[2], assertion.ErrorMsg, assertion.Type);
				if (errorMsgRank == 0)
					continue; // candidate was for another assert of the same funcion
			}

			rankedCandidates.Add((candidate, expectedRank + obtainedRank + errorMsgRank));
		}

		var result = rankedCandidates.OrderByDescending(x => x.rank).ToList();

		return result[0].data;
	}

	public (int row, int column) GetByIndex()
	{
		// Both lists come from the same filter, so an index in one addresses the same assertion in
		// the other.
		var executedAssertions = executedSteps.FindAll(x => x is Assertion).Select(x => x.Name).ToList();
		var executedAssertionsOnly = executedSteps.FindAll(x => x is Assertion);
		var executedIndex = executedAssertionsOnly.FindIndex(x => x == assertion);

		if (executedIndex < 0 || executedIndex >= executedAssertions.Count)
			throw new ArgumentOutOfRangeException(nameof(executedIndex),
				"Index is out of range of the executed commands list.");

		// if there is no step in the source that matches the name of the one we are looking for, we return
		// -1,-1 right away.
		var sourceAssertionsCount = sourceAllSteps.Count(x => x.Name.EndsWith(executedAssertions[executedIndex]));

		if (sourceAssertionsCount == 0)
			return (-1, -1);

		// if there is only one step in the source that matches the name of the one we are looking for, we return it right away.
		if (sourceAssertionsCount == 1)
		{
			var onlyOne = sourceAllSteps.Find(x => x.Name.EndsWith(executedAssertions[executedIndex]));
			return (onlyOne.Row, onlyOne.Column);
		}

		/*
         * This is ok only when the assert has circular playing, meaning that it is executed multiple times with remaining values,
         * but the assert in the source is used several times with literal expected and actual values.
         */
		if (executedAssertions.Count % sourceAllSteps.Count == 0)
		{
			var index = executedIndex % sourceAllSteps.Count;

			if (sourceAllSteps[index].Name.EndsWith(executedAssertions[executedIndex]))
			{
				return (sourceAllSteps[index].Row, sourceAllSteps[index].Column);
			}
		}

		return (-1, -1);
	}
}
}
