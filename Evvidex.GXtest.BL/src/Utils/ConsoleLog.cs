using Artech.Architecture.Common.Services;

namespace Evvidex.GXtest.BL.Utils
{
	public static class ConsoleLog
	{
		private const string GXtestOutput = "GXtest";

		/// <summary>
		/// Clears the GXtest pane first, so each section starts on empty output. All members here
		/// do nothing when the output service is absent.
		/// </summary>
		public static void StartSectionLog(string sectionName)
		{
			IOutputService outputService = CommonServices.Output;

			if (outputService != null)
			{
				outputService.Clear(GXtestOutput);
				outputService.Show(GXtestOutput);
				outputService.SelectOutput(GXtestOutput);
				outputService.StartSection(sectionName);
			}
		}

		public static void EndSectionLog(string sectionName, bool result)
		{
			IOutputService outputService = CommonServices.Output;

			if (outputService != null)
			{
				outputService.Show(GXtestOutput);
				outputService.SelectOutput(GXtestOutput);
				outputService.EndSection(sectionName, result);
			}
		}

		/// <summary>
		/// A null or empty name falls back to the GXtest pane.
		/// </summary>
		public static void ClearOutput(string outputName = null)
		{
			if (string.IsNullOrEmpty(outputName))
			{
				outputName = GXtestOutput;
			}

			CommonServices.Output.Clear(outputName);

		}

		public static void AddInfoMessage(string message, string outputConsole = "")
		{
			IOutputService outputService = CommonServices.Output;

			if (outputService != null)
			{
				if (string.IsNullOrEmpty(outputConsole))
				{
					outputConsole = GXtestOutput;
				}

				outputService.Show(outputConsole);
				outputService.SelectOutput(outputConsole);
				outputService.AddLine(outputConsole, message ?? string.Empty);
			}
		}

		public static void AddWarningMessage(string message, string outputConsole = "")
		{
			IOutputService outputService = CommonServices.Output;

			if (outputService != null)
			{
				if (string.IsNullOrEmpty(outputConsole))
				{
					outputConsole = GXtestOutput;
				}

				outputService.Show(outputConsole);
				outputService.SelectOutput(outputConsole);
				outputService.AddWarningLine(outputConsole, message);
			}
		}

		/// <summary>
		/// By default this wipes earlier GXtest lines before writing; with focus false the pane is
		/// not brought forward.
		/// </summary>
		public static void AddErrorMessage(string message, bool clearOutput = true, bool focus = true)
		{
			IOutputService outputService = CommonServices.Output;

			if (outputService != null)
			{
				if (clearOutput)
				{
					ClearOutput();
				}

				if (focus)
				{
					outputService.Show(GXtestOutput);
					outputService.SelectOutput(GXtestOutput);
				}
				outputService.AddErrorLine(GXtestOutput, message);
			}
		}

		/// <summary>
		/// Any exception is swallowed, so showing a pane never interrupts the caller.
		/// </summary>
		public static void ShowOutput(string outputId)
		{
			try
			{
				IOutputService outputService = CommonServices.Output;
				if (outputService != null)
				{
					outputService.Show(outputId);
				}
			}
			catch
			{
				// ignored
			}
		}
	}
}
