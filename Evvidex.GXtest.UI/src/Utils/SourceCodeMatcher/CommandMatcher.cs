/*
 * Locates a command step in the test procedure by searching its comment-stripped source for the
 * given name-and-parameters text, returning (-1, -1) if the search throws.
 */
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Utils;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using System.Collections.Generic;

namespace Evvidex.GXtest.UI.Utils.SourceCodeMatcher 
{
public class CommandMatcher : SourceCodeMatcher
{
	public CommandMatcher(Procedure test, List<Item> steps) : base (test, steps) {}

	public (int row, int column) FindCommandPosition(string stepNameAndParams)
	{
		try
		{
			return StringUtils.FindFunctionInvocation(StringUtils.RemoveComments(test.ProcedurePart.Source), stepNameAndParams);
		}
		catch
		{
			return (-1, -1);
		}
	}
}
}
