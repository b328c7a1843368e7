/*
 * Builds an HTML report from a template whose marker comments bound a per-test block and, inside
 * it, a per-row block. ExportResults cuts out the test block and calls GetStringHtmlFromTestResult
 * once per result. That method fills the test-level placeholders and renders one row per item
 * through ProcessAssertion, ProcessCommand or ProcessException, each of which gets its first-cell
 * CSS class from ProcessStepResult. ToJUnitXml is a separate path that resolves an output file
 * name and hands the parsed results file to JUnitFormatter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Properties;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Utils;
using System.Reflection;

namespace Evvidex.GXtest.Common.Results.Exporter {
	public static class TestExporter {
		/// <summary>
		/// Markers are matched literally against the template text: the BEGIN/END pairs bound
		/// regions that are cut out and repeated, while the %%...%% tokens are replaced in place.
		/// </summary>
		private const string DOC_TITLE = "%%DocTitle%%";
		private const string TEST_BEGIN = "<!--**/TestResultStart/**-->";
		private const string TEST_END = "<!--**/TestResultEnd/**-->";
		private const string ROW_BEGIN = "<!--**/RowStart/**-->";
		private const string ROW_END = "<!--**/RowEnd/**-->";

		private const string TEST_RESULT_FOR = "%%TestResultFor%%";
		private const string TEST_TYPE = "%%TestType%%";
		private const string TEST_NAME = "%%TestName%%";
		private const string TEST_RESULT = "%%TestResult%%";
		private const string BROWSER = "%%Browser%%";
		private const string COVERAGE = "%%Coverage%%";
		private const string STARTED_AT = "%%StartedAt%%";
		private const string TIME_ELAPSED = "%%TimeElapsed%%";
		private const string PERCENT = "%%Percent%%";
		private const string ASSERT_PASSED = "%%AssertionsPassed%%";
		private const string ASSERT_FAILED = "%%AssertionsFailed%%";
		private const string TOTAL_ASSERTS = "%%TotalAssertions%%";
		private const string TABLE_TITLE = "%%TABLE_TITLE%%"; // Steps or Assertions
		private const string COL2_HEADER = "%%COL2_HEADER%%"; // Step or Expected
		private const string COL3_HEADER = "%%COL3_HEADER%%"; // Elapsed or Obtained
		private const string COL4_HEADER = "%%COL4_HEADER%%"; // Info or ErrorMessage

		/// <summary>
		/// These sit inside a TD tag's attribute list and receive a class or align attribute, or
		/// nothing.
		/// </summary>
		private const string COL1_ATTR = "%%C1_ATTR%%"; // attributes of TD 1
		private const string COL2_ATTR = "%%C2_ATTR%%"; // attributes of TD 2
		private const string COL3_ATTR = "%%C3_ATTR%%"; // attributes of TD 3
		private const string COL4_ATTR = "%%C4_ATTR%%"; // attributes of TD 4

		private const string COL2 = "%%COL2%%"; // Step or Expected
		private const string COL3 = "%%COL3%%"; // Elapsed or Obtained
		private const string COL4 = "%%COL4%%"; // Info or ErrorMessage

		/// <summary>
		/// Class names that ProcessStepResult writes into the first cell of each row.
		/// </summary>
		private const string FAILED_CSS = "failed";
		private const string OK_CSS = "ok";
		private const string WARN_CSS = "warn";
		private const string EXCEPTION_CSS = "exception";

		private const string ALIGN_LEFT = @"align=""left""";
		private const string ALIGN_RIGHT = @"align=""right""";
		private const string ALIGN_CENTER = @"align=""center""";

		/// <summary>
		/// Returns false without writing anything when results is null or empty or no template file
		/// is found, and returns true after writing outputPath as UTF-8.
		/// </summary>
		public static bool ExportResults(List<TestResult> results, String outputPath, String templatePath) {
			// A template path not found as given is retried relative to the executing assembly's
			// folder, so a bare file name resolves next to the binary.
			if (!File.Exists(templatePath)) {
				templatePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), templatePath);
			}
			if (results != null && results.Count > 0 && File.Exists(templatePath)) {
				String html = File.ReadAllText(templatePath);

				String testTemplate = "";
				if (html.Contains(TEST_BEGIN) && html.Contains(TEST_END) && html.IndexOf(TEST_BEGIN) < html.IndexOf(TEST_END)) {
					// Takes the text between the first TEST_BEGIN and the first TEST_END after it;
					// the markers themselves are excluded.
					testTemplate = html.Split(new string[] { TEST_BEGIN }, StringSplitOptions.None)[1].Split(new string[] { TEST_END }, StringSplitOptions.None)[0];
				} else {
					throw new Exception(Messages.UnexpectedReportTemplate);
				}

				StringBuilder testAcumulador = new StringBuilder();
				foreach (TestResult result in results) {
					testAcumulador.Append(GetStringHtmlFromTestResult(result, testTemplate));
				}

				// The markers are stripped first so the block text stands alone, then
				// String.Replace swaps every occurrence of that text for the concatenated rendered
				// tests.
				html = html.Replace(TEST_BEGIN, String.Empty).Replace(TEST_END, String.Empty);
				html = html.Replace(DOC_TITLE, Messages.GXtestExecReport);
				File.WriteAllText(outputPath, html.Replace(testTemplate, testAcumulador.ToString()), Encoding.UTF8);
				return true;
			}
			return false;
		}

		private static String GetStringHtmlFromTestResult(TestResult result, String testTemplate) {
			// Any result that is not a UnitTestResult is handled as a UI test, which decides the
			// table title, the column headers and the row layout below.
			bool unitTest = result is UnitTestResult;
			String browserString = unitTest ? String.Empty : ((UITestResult)result).Browser.ToString();

			StringBuilder testRuntime = new StringBuilder(testTemplate);
			testRuntime.Replace(TEST_RESULT_FOR, Messages.TestResultFor);
			testRuntime.Replace(TEST_TYPE, result is UnitTestResult ? Messages.UnitTest : Messages.UITest);
			testRuntime.Replace(TEST_NAME, WebUtility.HtmlEncode(result.Name));
			testRuntime.Replace(TEST_RESULT, result.Result.ToString());
			// The browser paragraph appears only for UITestResult, and the coverage paragraph only
			// when Coverage is non-empty, with a percent sign appended.
			testRuntime.Replace(BROWSER, result is UITestResult ? @"<p>
			            <span>" + Messages.Browser + ": " + browserString + @"</span>
		            </p>" : String.Empty);
			testRuntime.Replace(COVERAGE, !String.IsNullOrEmpty(result.Coverage) ? @"<p>
			            <span>" + Messages.Coverage + ": " + WebUtility.HtmlEncode(result.Coverage) + @"%</span>
		            </p>" : String.Empty);

			// The full date-time pattern and the formatting culture both come from the current UI
			// culture, so the start time follows the UI language.
			String culture = System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat.FullDateTimePattern;
			testRuntime.Replace(STARTED_AT, Messages.StartedAt + ": " + result.StartedAt.ToString(culture, System.Threading.Thread.CurrentThread.CurrentUICulture));

			testRuntime.Replace(TIME_ELAPSED, $"{Messages.ElapsedTime}: {result.ElapsedTime}ms");

			// For example, 3 passed of 4 gives 75, which N2 renders before trailing zeros are
			// trimmed. When TotalAssertions is zero, the double division does not throw: 0/0
			// yields NaN.
			double percent = ((double)result.AssertionsPassed / (double)result.TotalAssertions) * 100;
			testRuntime.Replace(PERCENT, StringUtils.RemoveZerosFromStringNumber(percent.ToString("N2"), ",") + "%");
			testRuntime.Replace(TOTAL_ASSERTS, $"{Messages.AssertionsExecuted}: {result.TotalAssertions}");
			testRuntime.Replace(ASSERT_FAILED, $"{Messages.Failed}: {result.AssertionsFailed}");
			testRuntime.Replace(ASSERT_PASSED, $"{Messages.Passed}: {result.AssertionsPassed}");

			testRuntime.Replace(TABLE_TITLE, unitTest ? Messages.AssertionsExecuted : Messages.Steps);
			testRuntime.Replace(COL2_HEADER, unitTest ? Messages.Expected : Messages.Step);
			testRuntime.Replace(COL3_HEADER, unitTest ? Messages.Obtained : Messages.Elapsed);
			testRuntime.Replace(COL4_HEADER, unitTest ? Messages.ErrorMessage : Messages.Info);

			// The row block is cut from the untouched template, but the swap below searches the
			// already-substituted copy, so it matches only if the row block holds none of the
			// test-level tokens replaced above.
			String rowTemplate = testTemplate.Split(new string[] { ROW_BEGIN }, StringSplitOptions.None)[1].Split(new string[] { ROW_END }, StringSplitOptions.None)[0];

			StringBuilder rowsHolder = new StringBuilder();
			// Items of any other type add no row.
			foreach (Item item in result.Items) {
				if (item is Assertion assert) {
					rowsHolder.Append(ProcessAssertion(assert, rowTemplate, unitTest));
				}
				else if (item is Command command) {
					rowsHolder.Append(ProcessCommand(command, rowTemplate));
				}
				else if (item is ExceptionItem exception) {
					rowsHolder.Append(ProcessException(exception, rowTemplate));
				}
			}

			// Stripping the row markers leaves the row block as plain text that the next Replace
			// can find.
			testRuntime.Replace(ROW_BEGIN, String.Empty);
			testRuntime.Replace(ROW_END, String.Empty);
			testRuntime.Replace(rowTemplate, rowsHolder.ToString());

			return testRuntime.ToString();
		}

		/// <summary>
		/// Column 2 is left blank, the message goes in column 3 and the stack trace in column 4,
		/// both HTML-encoded and left-aligned.
		/// </summary>
		private static String ProcessException(ExceptionItem exception, String rowTemplate) {
			StringBuilder exceptionHolder = new StringBuilder(rowTemplate);

			exceptionHolder.Replace(COL1_ATTR, @"class=""" + ProcessStepResult(exception.Result) + @"""");

			exceptionHolder.Replace(COL2_ATTR, "");
			exceptionHolder.Replace(COL2, "");

			exceptionHolder.Replace(COL3_ATTR, ALIGN_LEFT);
			exceptionHolder.Replace(COL3, WebUtility.HtmlEncode(exception.Message));

			exceptionHolder.Replace(COL4_ATTR, ALIGN_LEFT);
			exceptionHolder.Replace(COL4, WebUtility.HtmlEncode(exception.StackTrace));
			return exceptionHolder.ToString();
		}

		/// <summary>
		/// Unit tests show Expected and Obtained centred. UI tests show NameAndParams left-aligned
		/// and leave column 3 empty. The error message appears only when the result is not OK.
		/// </summary>
		private static String ProcessAssertion(Assertion assertion, String rowTemplate, bool unitTest) {
			StringBuilder assertHolder = new StringBuilder(rowTemplate);

			assertHolder.Replace(COL1_ATTR, @"class=""" + ProcessStepResult(assertion.Result) + @"""");

			assertHolder.Replace(COL2_ATTR, @"align=""" + (unitTest ? "center" : "left") + @"""");
			assertHolder.Replace(COL2, WebUtility.HtmlEncode(unitTest ? assertion.Expected : assertion.NameAndParams));

			assertHolder.Replace(COL3_ATTR, unitTest ? ALIGN_CENTER : "");
			assertHolder.Replace(COL3, unitTest ? WebUtility.HtmlEncode(assertion.Obtained) : string.Empty);

			assertHolder.Replace(COL4_ATTR, ALIGN_LEFT);
			assertHolder.Replace(COL4, assertion.Result != ResultType.OK ? WebUtility.HtmlEncode(assertion.ErrorMsg) : string.Empty);
			return assertHolder.ToString();
		}

		/// <summary>
		/// Column 2 joins the name and the obtained value, so "Type(x)" with Obtained "abc" becomes
		/// "Type(x): abc". The time is right-aligned with an " ms" suffix, and Detail is encoded
		/// into column 4.
		/// </summary>
		private static String ProcessCommand(Command command, String rowTemplate) {
			StringBuilder commandHolder = new StringBuilder(rowTemplate);

			commandHolder.Replace(COL1_ATTR, @"class=""" + ProcessStepResult(command.Result) + @"""");

			commandHolder.Replace(COL2_ATTR, ALIGN_LEFT);
			var col2 = command.NameAndParams + (string.IsNullOrEmpty(command.Obtained) ? "" : ": " + command.Obtained);
			commandHolder.Replace(COL2, WebUtility.HtmlEncode(col2));

			commandHolder.Replace(COL3_ATTR, ALIGN_RIGHT);

			var time = command.Time + " ms";

			commandHolder.Replace(COL3, time);

			commandHolder.Replace(COL4_ATTR, ALIGN_LEFT);
			commandHolder.Replace(COL4, WebUtility.HtmlEncode(command.Detail));
			return commandHolder.ToString();
		}

		/// <summary>
		/// Any value not listed returns an empty string, which leaves the cell with class="".
		/// </summary>
		private static String ProcessStepResult(ResultType result) {
			switch (result) {
				case ResultType.ERROR:
					return FAILED_CSS;
				case ResultType.EXCEPTION:
					return EXCEPTION_CSS;
				case ResultType.OK:
					return OK_CSS;
				case ResultType.WARNING:
					return WARN_CSS;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Throws FileNotFoundException if the source is missing. An empty target falls back to the
		/// source's folder, and a missing parent folder of target is created. Returns the final
		/// path written.
		/// </summary>
		public static string ToJUnitXml(string sourceResultsFile, string target) {
			if (!File.Exists(sourceResultsFile)) {
				throw new FileNotFoundException("File not found '" + sourceResultsFile + "'", sourceResultsFile);
			}
			if (string.IsNullOrEmpty(target)) {
				target = Path.GetDirectoryName(sourceResultsFile);
				Console.Out.WriteLine("Empty target directory. Set to default: '" + target + "'.");
			}
			else if (!string.IsNullOrEmpty(Path.GetDirectoryName(target)) && !Directory.Exists(Path.GetDirectoryName(target))) {
				Console.Out.Write("Directory '" + Path.GetDirectoryName(target) + "' not found. Trying to create it...");
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				Console.Out.WriteLine("OK");
			}

			//Just add default filename
			if (Directory.Exists(target)) {
				// When target names an existing folder, a file name is appended, so source
				// "run.xml" yields "run-JUnit-" plus a yyyy-MM-dd--HH-mm-ss local timestamp and
				// ".xml".
				var defaultName = Path.GetFileNameWithoutExtension(sourceResultsFile);
				var now = DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss");
				target = Path.Combine(target, defaultName + "-JUnit-" + now + ".xml");
			}

			// The source file is parsed by TestResultsReader, and the JUnit output is written to
			// the resolved target.
			JUnitFormatter.ConvertXml(TestResultsReader.ReadResultXML(sourceResultsFile), target);

			return target;
		}
	}
}
