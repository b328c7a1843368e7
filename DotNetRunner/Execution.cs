/*
 * Runs the suites and standalone tests described by a RunnerExecutionData and gathers their
 * outcomes into one GenericExecutionResult. Execute walks the suites first. It retries failed
 * suites, and once a suite that does not continue on error fails, it skips every later suite; then
 * it runs the standalone tests. After each result it rewrites the target results file, so progress
 * so far is on disk. RunSuite runs set-up, each test's iterations with retries, then tear-down,
 * and RunTest dispatches by test type to the unit, web or REST runner. Each runner seeds the
 * internal results file, invokes the generated test class by name through ClassLoader, then reads
 * back the result stored in that file.
 */
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Generic;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.Mock;
using GeneXus.Metadata;
using EldeRen.Programs.gxtest;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DotNetRunner
{
    public class Execution
    {
        /// <summary>
        /// Input shared by every run method: suites, standalone tests, web and REST settings, the
        /// namespace for class loading, and the two result file paths.
        /// </summary>
        private RunnerExecutionData executionData;

        public Execution(RunnerExecutionData executionData)
        {
            this.executionData = executionData;
        }

        /// <summary>
        /// Suites always run before standalone tests; Start is stamped before the first suite and
        /// End only after the last standalone test.
        /// </summary>
        internal GenericExecutionResult Execute()
        {
            GenericExecutionResult executionResult = new GenericExecutionResult();
            executionResult.Name = "DotNet tests execution";
            executionResult.WebSettings = this.executionData.WebSettings;
            executionResult.RestSettings = this.executionData.RestSettings;
            executionResult.Start = DateTime.Now;
            // Saved before anything runs so the target file exists even if the run stops early;
            // every later save overwrites it with the grown result.
            XmlUtils.SaveToFile(executionResult, this.executionData.TargetResultsFile);
            // Once true, it stays true for the rest of the suite loop, so every later suite gets a
            // skipped result without running set-up or tests; the standalone test loop ignores it.
            bool skipIfFail = false;
            foreach (Suite suite in this.executionData.Suites)
            {
                if (skipIfFail)
                {
                    GenericSuiteResult skippedSuiteResult = GenericSuiteResult.SkippedSuiteResult(suite);
                    executionResult.SuiteResults.Add(skippedSuiteResult);
                    XmlUtils.SaveToFile(executionResult, this.executionData.TargetResultsFile);
                    Console.WriteLine("=> Suite " + suite.Name + " skipped");
                    Console.WriteLine("---------------------------------------");
                    foreach (GenericTestResult testResult in skippedSuiteResult.TestResults)
                    {
                        Console.WriteLine("-> Test " + testResult.Name + " skipped");
                        Console.WriteLine("---------------------------------------");
                    }
                    Console.WriteLine("---------------------------------------");
                    continue;
                }
                GenericSuiteResult suiteResult = this.RunSuite(suite);
                // Retries only while the latest attempt Failed or Errored, keeping just the last
                // attempt; e.g. RetriesOnError 2 with a suite failing every time gives three runs
                // and RetriesMade 2.
                uint retryNumber = 0;
                while (retryNumber < suite.RetriesOnError
                    && (suiteResult.Result == ResultType.Failed || suiteResult.Result == ResultType.Error))
                {
                    retryNumber++;
                    Console.WriteLine(string.Format("Retrying suite {0}. Attempt {1} of {2}", suite.Name, retryNumber, suite.RetriesOnError));
                    suiteResult = this.RunSuite(suite);
                }
                suiteResult.RetriesMade = retryNumber;
                executionResult.SuiteResults.Add(suiteResult);
                XmlUtils.SaveToFile(executionResult, this.executionData.TargetResultsFile);
                // ContinueOnError on the result was copied from the suite in RunSuite.
                if (!suiteResult.ContinueOnError
                    && (suiteResult.Result == ResultType.Failed || suiteResult.Result == ResultType.Error))
                {
                    skipIfFail = true;
                }
            }
            // Standalone tests run once each, with no iterations, retries or skipping, and an
            // exception from RunTest here is not caught in this method.
            foreach (Test test in this.executionData.Tests)
            {
                executionResult.TestResults.Add(this.RunTest(test));
                XmlUtils.SaveToFile(executionResult, this.executionData.TargetResultsFile);
            }
            executionResult.End = DateTime.Now;
            return executionResult;
        }

        /// <summary>
        /// Any exception from set-up, an invalid test type or tear-down lands in the catch, marks
        /// the whole suite Error and skips tear-down if it had not run yet; results already added
        /// stay. Tests that fail do not throw here, as the run methods catch their own exceptions.
        /// </summary>
        private GenericSuiteResult RunSuite(Suite suite)
        {
            GenericSuiteResult suiteResult = new GenericSuiteResult();
            suiteResult.Name = suite.Name;
            suiteResult.Start = DateTime.Now;
            suiteResult.ContinueOnError = suite.ContinueOnError;
            suiteResult.RetriesOnError = suite.RetriesOnError;
            suiteResult.SetUpObjectName = suite.SetUpObjectName;
            suiteResult.TearDownObjectName = suite.TearDownObjectName;
            try
            {
                Console.WriteLine("STARTING Suite " + suite.Name + "...");
                Console.WriteLine("-----------------------------------");
                Console.WriteLine("-----------------------------------");
                if (!string.IsNullOrEmpty(suite.SetUpObjectName))
                {
                    Console.WriteLine("STARTING set up object " + suite.SetUpObjectName + " for suite " + suite.Name + "...");
                    this.RunProcedure(suite.SetUpObjectName);
                    Console.WriteLine("ENDED set up: OK");
                }
                // Shared by all tests in the suite: after a test that does not continue on error
                // ends badly, every remaining iteration of it and of later tests is recorded as
                // skipped.
                bool skipTest = false;
                foreach (Test test in suite.Tests)
                {
                    // Reset per test but shared by its iterations, so one bad iteration keeps it
                    // false for the rest.
                    bool result = true;
                    // Counts from 1, so a test with 0 iterations adds no result; each iteration
                    // adds its own result.
                    for (uint iteration = 1; iteration <= test.Iterations; iteration++)
                    {
                        if (skipTest)
                        {
                            GenericTestResult testResult = GenericTestResult.SkippedTestResult(test);
                            suiteResult.TestResults.Add(testResult);
                            continue;
                        }
                        int retryNumber = 0;
                        // Runs the test on a task and blocks on Result, so the suite still
                        // proceeds one test at a time.
                        GenericTestResult tempResult = System.Threading.Tasks.Task.Factory.StartNew(() => this.RunTest(test)).Result;
                        
                        // E.g. RetriesOnError 2, failing once then passing: one retry runs,
                        // receives the earlier RetriesMade 0, is bumped to 1, and the loop stops
                        // because it passed.
                        while (retryNumber < test.RetriesOnError
                            && (tempResult.Result == ResultType.Failed || tempResult.Result == ResultType.Error))
                        {
                            Console.WriteLine(string.Format("Retrying test {0}. Attempt {1} of {2}", test.Name, retryNumber + 1, test.RetriesOnError));
                            GenericTestResult retryResult = System.Threading.Tasks.Task.Factory.StartNew(() => this.RunTest(test)).Result;
                            retryResult.RetriesMade = tempResult.RetriesMade;
                            tempResult = retryResult;
                            tempResult.RetriesMade++;
                            retryNumber++;
                        }
                        // Skipped counts as a pass, so only Failed or Error clears the flag.
                        result &= tempResult.Result == ResultType.Passed || tempResult.Result == ResultType.Skipped;
                        if (!test.ContinueOnError && !result)
                        {
                            skipTest = true;
                        }
                        suiteResult.TestResults.Add(tempResult);
                    }
                }
                // Reached only when nothing above threw.
                if (!string.IsNullOrEmpty(suite.TearDownObjectName))
                {
                    Console.WriteLine("STARTING tear down object " + suite.TearDownObjectName + " for suite " + suite.Name + "...");
                    this.RunProcedure(suite.TearDownObjectName);
                    Console.WriteLine("ENDED tear down: OK");
                }
                // The suite result comes from UpdateResult only on this path; the catch sets Error
                // directly.
                suiteResult.UpdateResult();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: executing test suite " + suite.Name + ". " + e.Message);
                suiteResult.Result = ResultType.Error;
                suiteResult.ErrorMsg = e.Message;
                suiteResult.ErrorStack = e.StackTrace;
            }
            finally
            {
                // Runs on both paths, so End is always stamped.
                Console.WriteLine(string.Format("ENDED suite {0}. Result: {1}", suite.Name, suiteResult.Result));
                suiteResult.End = DateTime.Now;
            }
            return suiteResult;
        }

        /// <summary>
        /// Only unit tests get a mock file. An unknown type throws, which RunSuite turns into a
        /// suite Error and which otherwise leaves Execute.
        /// </summary>
        private GenericTestResult RunTest(Test test)
        {
            switch (test.TestType)
            {
                case TestType.UnitTest:
                    return this.RunUnitTest(test.Name, test.MockFile);
                case TestType.WebTest:
                    return this.RunWebTest(test.Name);
                case TestType.RestTest:
                    return this.RunRestTest(test.Name);
                default:
                    throw new Exception(string.Format("Invalid test {0} of type {1}", test.Name, test.TestType));
            }
        }

        private GenericTestResult RunRestTest(string name)
        {
            GenericTestResult testResult = new GenericTestResult();
            testResult.TestType = TestType.RestTest;
            // If the seeding save or URL parsing throws, start stays MinValue and the elapsed time
            // spans from MinValue to the catch time.
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            try
            {
                // Seeds the internal results file with this result under the "gxtest4" session
                // key; after the call the result is read back from that file.
                XmlUtils.SaveAsSession("gxtest4", testResult, this.executionData.InternalResultsFile);
                start = DateTime.Now;
                // A base URL with scheme https, port 8443 and path /api/ gives Secure true, Port
                // 8443 and Baseurl /api/; without an explicit port Uri supplies the scheme
                // default.
                Uri requestURI = new Uri(this.executionData.RestSettings.BaseURL);
                SdtRestSettings restSettings = new SdtRestSettings();
                restSettings.gxTpr_Host = requestURI.Host;
                restSettings.gxTpr_Secure = (requestURI.Scheme == "https");
                restSettings.gxTpr_Port = requestURI.Port;
                restSettings.gxTpr_Baseurl = requestURI.AbsolutePath;
                Console.WriteLine("STARTING REST test " + name + " with url " + this.executionData.RestSettings.BaseURL + " ...");
                // Both names given to ClassLoader are the lowercased test name, and the REST
                // settings are the only argument to execute.
                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new object[0], "execute", new object[] { restSettings });
                end = DateTime.Now;
                // The root node's inner text is the result XML; the object read from it replaces
                // the one created above.
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.UpdateResult();
            }
            catch (Exception e)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing REST test " + name + ". " + e.Message);
                Logger.LogIfDebug(e.StackTrace);
                // Even on failure the result is rebuilt from the file, keeping whatever was stored
                // before the exception, then forced to Error; if this read throws, the exception
                // leaves the method after the finally block runs.
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.Result = ResultType.Error;
                testResult.ErrorMsg = e.Message;
                testResult.ErrorStack = e.StackTrace;
            }
            finally
            {
                // Name and timing always overwrite what the read result held; elapsed milliseconds
                // are truncated to a whole number.
                testResult.Name = name;
                testResult.Start = start;
                testResult.End = end;
                testResult.ElapsedTime = (long)(end - start).TotalMilliseconds;
                Console.WriteLine(string.Format("ENDED REST test {0}. Result: {1}. Elapsed: {2} ms", name, testResult.Result, testResult.ElapsedTime));
                Console.WriteLine("--------------------");
            }
            return testResult;
        }

        private GenericTestResult RunUnitTest(string name, string mockFile)
        {
            GenericTestResult testResult = new GenericTestResult();
            testResult.TestType = TestType.UnitTest;
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            try
            {
                XmlUtils.SaveAsSession("gxtest4", testResult, this.executionData.InternalResultsFile);
                // The mock store gets a context when the flag file exists or a mock file is named;
                // the same check in finally calls TestExecutionEnded, keeping the two paired.
                if (File.Exists(Constants.MockRecFlagFileName) || !string.IsNullOrEmpty(mockFile))
                {
                    MockStore.GetInstance().SetContext(name, mockFile);
                }
                start = DateTime.Now;
                Console.WriteLine("STARTING unit test " + name + "...");
                // Unit tests call execute with no arguments.
                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new object[0], "execute", new object[0]);
                end = DateTime.Now;
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.UpdateResult();
            }
            catch (Exception e)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing unit test " + name + ". " + e.Message);
                Logger.LogIfDebug(e.StackTrace);
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.Result = ResultType.Error;
                testResult.ErrorMsg = e.Message;
                testResult.ErrorStack = e.StackTrace;
            }
            finally
            {
                testResult.Name = name;
                testResult.Start = start;
                testResult.End = end;
                testResult.ElapsedTime = (long)(end - start).TotalMilliseconds;
                Console.WriteLine(string.Format("ENDED unit test {0}. Result: {1}. Elapsed: {2} ms", name, testResult.Result, testResult.ElapsedTime));
                Console.WriteLine("--------------------");
                if (File.Exists(Constants.MockRecFlagFileName) || !string.IsNullOrEmpty(mockFile))
                {
                    MockStore.GetInstance().TestExecutionEnded();
                }
            }
            return testResult;
        }

        private GenericTestResult RunWebTest(string name)
        {
            GenericTestResult testResult = new GenericTestResult();
            testResult.TestType = TestType.WebTest;
            // Browser and TestType live in the seeded session result written below.
            testResult.Browser = this.executionData.WebSettings.Browser.ToString();
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            // Created before the try so finally can call silentend even when configuration or the
            // test throws.
            SdtWebdriver webdriver = new SdtWebdriver();
            try
            {
                XmlUtils.SaveAsSession("gxtest4", testResult, this.executionData.InternalResultsFile);
                webdriver.setloglevel(this.executionData.WebSettings.LogLevel.ToString());
                // The reporter writes to the same internal results file that is read back after
                // the test.
                webdriver.setxmlreporterfilepath(this.executionData.InternalResultsFile);
                webdriver.addcapability(Constants.WebDriversPath, this.executionData.DriversFolder);
                webdriver.setbaseurl(this.executionData.WebSettings.BaseURL);
                webdriver.setfileuploadbasepath(this.executionData.WebSettings.FileUploadBasePath);
                webdriver.setverifystopsexecution(this.executionData.WebSettings.VerifyStopsExecution);
                webdriver.setarguments(this.executionData.WebSettings.Arguments);
                webdriver.setscreenshotmode(this.executionData.WebSettings.ScreenshotMode.ToString());
                webdriver.sethtmlmode(this.executionData.WebSettings.HtmlMode.ToString());
                webdriver.setbrowser(this.executionData.WebSettings.Browser.ToString());
                webdriver.setfullpagescreenshot(this.executionData.WebSettings.FullPageScreenshot);
                start = DateTime.Now;
                Console.WriteLine("STARTING Web UI test " + name + "...");

                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new object[0], "execute", new object[] { webdriver });

                end = DateTime.Now;
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.UpdateResult();
            }
            catch (Exception e)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing web UI test " + name + ". " + e.Message);
                Logger.LogIfDebug(e.StackTrace);
                testResult = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(this.executionData.InternalResultsFile).InnerText);
                testResult.Result = ResultType.Error;
                testResult.ErrorMsg = e.Message;
                testResult.ErrorStack = e.StackTrace;
            }
            finally
            {
                testResult.Name = name;
                testResult.Start = start;
                testResult.End = end;
                testResult.ElapsedTime = (long)(end - start).TotalMilliseconds;
                // Called on every path, after the timing fields are set.
                webdriver.silentend();
                Console.WriteLine(string.Format("ENDED Web UI test {0}. Result: {1}. Elapsed: {2} ms", name, testResult.Result, testResult.ElapsedTime));
                Console.WriteLine("--------------------");
            }
            return testResult;
        }

        /// <summary>
        /// Maps an object name to its class name by lowercasing the last dot-separated segment and
        /// prefixing "a": "Tests.SetUp" becomes "Tests.asetup" and "Init" becomes "ainit"; earlier
        /// segments keep their case. Exceptions reach RunSuite's catch.
        /// </summary>
        private void RunProcedure(string name)
        {
            if (name.Contains("."))
            {
                string[] paths = name.Split('.');
                paths[paths.Length - 1] = "a" + paths[paths.Length - 1].ToLower();
                name = string.Join(".", paths);
            }
            else
            {
                name = "a" + name.ToLower();
            }
            ClassLoader.Execute(name, executionData.KBNamespace, name, new object[0], "execute", new object[0]);
        }
    }
}
