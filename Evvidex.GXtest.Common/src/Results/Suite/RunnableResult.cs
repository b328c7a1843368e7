using System;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results.Suite
{
	/// <summary>
	/// This class represents a result for any kind of runnable thing.
	/// </summary>
	[Serializable]
	public abstract class RunnableResult
	{
		#region Properties

		/// <summary>
		/// Name of the result.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Result type of the execution.
		/// </summary>
		public ResultType Result { get; set; } = ResultType.WARNING;

		/// <summary>
		/// Defines if the execution should continue on error (true) or not (false).
		/// </summary>
		public bool ContinueOnError { get; set; } = true;

		/// <summary>
		/// Error message if the execution had error.
		/// </summary>
		public string ErrorMsg { get; set; } = string.Empty;

		/// <summary>
		/// Error stack if the execution had error.
		/// </summary>
		public string ErrorStack { get; set; } = string.Empty;

		/// <summary>
		/// Start timestamp of runnable.
		/// </summary>
		public DateTime Start { get; set; }

		/// <summary>
		/// End timestamp of runnable.
		/// </summary>
		public DateTime End { get; set; }

		/// <summary>
		/// Retries made
		/// </summary>
		public uint RetriesMade { get; set; }

		/// <summary>
		/// Retries on error.
		/// </summary>
		public uint RetriesOnError { get; set; }

		#endregion Properties

		#region Constructors

		protected RunnableResult()
		{
		}

		#endregion Constructors
	}
}
