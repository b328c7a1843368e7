/*
 * Holds a coverage file path, a default trace file path and a flag saying whether to restore the
 * default file.
 */
namespace Evvidex.GXtest.BL.Tests
{
	public class CoverageData
	{
		public string CoverageFilePath{ get; set; }
		public bool RestoreDefaultFile{ get; set; }
		public string DefaultTraceFilePath{ get; set; }
	}
}
