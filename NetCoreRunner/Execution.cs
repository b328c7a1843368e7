/*
 * Runs a set of test objects described in a JSON file and writes their results to an XML file.
 * Main deserializes the data, returns 1 if there is nothing to run, and otherwise hands the data
 * to Execution.Execute. Execute runs the suites first, with retries and skipping, then the
 * standalone tests, and rewrites the results file after each step. Each unit, web or REST test is
 * first given a seeded internal results file. The test object is then run through ClassLoader, and
 * the file is read back to build that test's result. Suite set-up and tear-down procedures are
 * resolved by RunProcedure and run around the suite's tests.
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
using System.Threading.Tasks;

namespace NetCoreRunner
{
    /// <summary>
    /// Drives one run of the tests. Everything it reads comes from the RunnerExecutionData passed
    /// to the constructor.
    /// </summary>
    public class Execution
    {
        private RunnerExecutionData executionData;
        public Execution(RunnerExecutionData executionData)
        {
            this.executionData = executionData;
        }

        /// <summary>
        /// Builds a single GenericExecutionResult that holds both suite results and standalone test
        /// results. The whole object is saved to TargetResultsFile after every suite and every
        /// test, so the file on disk always shows the progress so far.
        /// </summary>
        internal GenericExecutionResult Execute()
        {
            GenericExecutionResult result = new GenericExecutionResult();
            result.Name = "NetCore tests execution";
            result.WebSettings = executionData.WebSettings;
            result.RestSettings = executionData.RestSettings;
            result.Start = DateTime.Now;

            // Saves before any suite runs, so the results file already exists with the start time
            // and settings even if the first suite throws.
            XmlUtils.SaveToFile(result, executionData.TargetResultsFile);

            // Becomes true once a suite that does not continue on error ends in Error or Failed.
            // From then on, every later suite is only recorded as skipped.
            bool skipRemaining = false;

            foreach (Suite suite in executionData.Suites)
            {
                if (skipRemaining)
                {
                    GenericSuiteResult skippedSuiteResult = GenericSuiteResult.SkippedSuiteResult(suite);
                    result.SuiteResults.Add(skippedSuiteResult);
                    XmlUtils.SaveToFile(result, executionData.TargetResultsFile);

                    Console.WriteLine("=> Suite " + suite.Name + " skipped");
                    Console.WriteLine("---------------------------------------");
                    foreach (GenericTestResult testResult in skippedSuiteResult.TestResults)
                    {
                        Console.WriteLine("-> Test " + testResult.Name + " skipped");
                        Console.WriteLine("---------------------------------------");
                    }
                    Console.WriteLine("---------------------------------------");
                }
                else
                {
                    GenericSuiteResult suiteResult = RunSuite(suite);

                    uint i = 0;
                    // Retries are counted against suite.RetriesOnError. For example, with
                    // RetriesOnError = 2 and a suite that fails every time, RunSuite runs three
                    // times and RetriesMade ends up as 2. A Success on any attempt stops the loop
                    // early.
                    while (i < suite.RetriesOnError && (suiteResult.Result == ResultType.Error || suiteResult.Result == ResultType.Failed))
                    {
                        i++;
                        Console.WriteLine($"Retrying suite {suite.Name}. Attempt {i} of {suite.RetriesOnError}");
                        suiteResult = RunSuite(suite);
                    }
                    suiteResult.RetriesMade = i;
                    result.SuiteResults.Add(suiteResult);
                    XmlUtils.SaveToFile(result, executionData.TargetResultsFile);

                    // This reads ContinueOnError from the result, which RunSuite copies from the
                    // suite. It is checked only after the retries are used up.
                    if (!suiteResult.ContinueOnError)
                    {
                        if (suiteResult.Result == ResultType.Error || suiteResult.Result == ResultType.Failed)
                        {
                            skipRemaining = true;
                        }
                    }
                }
            }

            // Standalone tests run even when suites were skipped, and they get no retries. An
            // exception from RunTest here is not caught in this method, so it reaches Main.
            foreach (Test test in executionData.Tests)
            {
                result.TestResults.Add(RunTest(test));
                XmlUtils.SaveToFile(result, executionData.TargetResultsFile);
            }

            // End is set only in memory. Main writes this final state with a further SaveToFile
            // call.
            result.End = DateTime.Now;
            return result;
        }

        /// <summary>
        /// Runs the set-up procedure, every iteration of every test, and then the tear-down
        /// procedure, collecting one test result per iteration. Any exception in set-up, a test
        /// dispatch or tear-down ends the whole suite as Error. The tests that already ran keep
        /// their results in TestResults.
        /// </summary>
        private GenericSuiteResult RunSuite(Suite suite)
        {
            GenericSuiteResult suiteResult = new GenericSuiteResult
            {
                Name = suite.Name,
                Start = DateTime.Now,
                ContinueOnError = suite.ContinueOnError,
                RetriesOnError = suite.RetriesOnError,
                SetUpObjectName = suite.SetUpObjectName,
                TearDownObjectName = suite.TearDownObjectName,
            };

            try
            {
                Console.WriteLine("STARTING Suite " + suite.Name + "...");
                Console.WriteLine("-----------------------------------");
                Console.WriteLine("-----------------------------------");

                // Set-up runs inside the try. If it throws, no test runs and the tear-down is
                // never reached.
                if (!String.IsNullOrEmpty(suite.SetUpObjectName))
                {
                    Console.WriteLine($"STARTING set up object {suite.SetUpObjectName} for suite {suite.Name}...");
                    RunProcedure(suite.SetUpObjectName);
                    Console.WriteLine("ENDED set up: OK");
                }

                // This is local to a single RunSuite call, so a retry of the suite starts again
                // with no tests skipped.
                var skipRemaining = false;

                foreach (Test test in suite.Tests)
                {
                    var testCount = 0;
                    // This stays false for the rest of the test's iterations once any iteration
                    // ends in a result other than Success or SuccessWithIssues.
                    bool allTestsRunSucceded = true;

                    while (testCount < test.Iterations)
                    {
                        testCount++;
                        if (skipRemaining)
                        {
                            // Each remaining iteration adds its own skipped entry. For example, a
                            // skipped test with Iterations = 3 adds three skipped results.
                            GenericTestResult testResult = GenericTestResult.SkippedTestResult(test);
                            suiteResult.TestResults.Add(testResult);
                        }
                        else
                        {
                            int runAttempt = 0;
                            // The test runs on a task, but reading Result blocks until it
                            // finishes. The tests therefore still run one after another.
                            Task<GenericTestResult> task = Task.Factory.StartNew<GenericTestResult>(() => RunTest(test));
                            GenericTestResult currentTestResult = task.Result;

                            // RunTest returns a new result object on each attempt. RetriesMade is
                            // copied over from the previous attempt and then incremented. With
                            // RetriesOnError = 2 and two failing retries, the final result has
                            // RetriesMade two higher than the first attempt's value.
                            while (runAttempt < test.RetriesOnError && (currentTestResult.Result == ResultType.Error || currentTestResult.Result == ResultType.Failed))
                            {
                                runAttempt++;
                                Console.WriteLine($"Retrying test {test.Name}. Attempt {runAttempt} of {test.RetriesOnError}");
                                var retriesMade = currentTestResult.RetriesMade;
                                task = Task.Factory.StartNew<GenericTestResult>(() => RunTest(test));
                                task.Wait();
                                currentTestResult = task.Result;
                                currentTestResult.RetriesMade = retriesMade;
                                currentTestResult.RetriesMade++;
                            }
                            allTestsRunSucceded &= (currentTestResult.Result == ResultType.Success || currentTestResult.Result == ResultType.SuccessWithIssues);
                            // Once set, the flag skips all later iterations and all later tests in
                            // this suite. It does not affect other suites.
                            if (!test.ContinueOnError && !allTestsRunSucceded)
                            {
                                skipRemaining = true;
                            }
                            suiteResult.TestResults.Add(currentTestResult);
                        }
                    }
                }

                // Tear-down runs only if nothing above threw.
                if (!String.IsNullOrEmpty(suite.TearDownObjectName))
                {
                    Console.WriteLine($"STARTING tear down object {suite.TearDownObjectName} for suite {suite.Name}...");
                    RunProcedure(suite.TearDownObjectName);
                    Console.WriteLine("ENDED tear down: OK");
                }
                // The suite result is updated only on the success path. In the catch block the
                // Result is forced to Error instead.
                suiteResult.UpdateResult();
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: executing test suite " + suite.Name + ". " + ex.Message);
                suiteResult.Result = ResultType.Error;
                suiteResult.ErrorMsg = ex.Message;
                suiteResult.ErrorStack = ex.StackTrace;
            }
            finally
            {
                // End is set in finally, so it is recorded on both the success path and the error
                // path.
                Console.WriteLine($"ENDED suite {suite.Name}. Result: {suiteResult.Result}");
                suiteResult.End = DateTime.Now;
            }
            return suiteResult;
        }

        /// <summary>
        /// Chooses the runner by TestType. An unknown type throws, which RunSuite's catch turns
        /// into a suite Error.
        /// </summary>
        private GenericTestResult RunTest(Test test)
        {
            switch (test.TestType)
            {
                case TestType.Unit:
                    return RunUnitTest(test.Name, test.MockFile);
                case TestType.Web:
                    return RunWebTest(test.Name);
                case TestType.Rest:
                    return RunRestTest(test.Name);
                default:
                    throw new Exception($"Invalid test {test.Name} of type {test.TestType}");
            }
        }

        /// <summary>
        /// A failure in this method does not propagate. It is turned into an Error result, with the
        /// message and stack trace taken from the exception.
        /// </summary>
        private GenericTestResult RunUnitTest(string name, string mockFile)
        {
            GenericTestResult result = new GenericTestResult()
            {
                TestType = TestType.Unit
            };
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            try
            {
                // Seeds the internal results file with an empty result under the "gxtest4" session
                // key. After the test object runs, the root node's inner text is parsed back into
                // the result.
                XmlUtils.SaveAsSession("gxtest4", result, executionData.InternalResultsFile);

                // Mock handling starts when a recording flag file is present or the test has its
                // own mock file. The same condition in finally decides whether TestExecutionEnded
                // is called, so starting and ending stay paired.
                if (System.IO.File.Exists(Constants.MockRecFlagFileName) || !String.IsNullOrEmpty(mockFile))
                {
                    MockStore.GetInstance().SetContext(name, mockFile);
                }

                start = DateTime.Now;
                Console.WriteLine("STARTING unit test " + name + "...");
                // The lower-cased test name is passed as both the first and third arguments, along
                // with the namespace, and "execute" is called with no parameters.
                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new Object[] { }, "execute", new Object[] { });
                end = DateTime.Now;
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.UpdateResult();
            }
            catch (Exception ex)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing unit test " + name + ". " + ex.Message);
                Logger.LogIfDebug(ex.StackTrace);
                // Reads back what the test had written before it failed, so those partial results
                // are kept, then forces the outcome to Error. If this read itself throws, the
                // exception leaves the method.
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.Result = ResultType.Error;
                result.ErrorMsg = ex.Message;
                result.ErrorStack = ex.StackTrace;
            }
            finally
            {
                result.Name = name;
                result.Start = start; 
                result.End = end;
                result.ElapsedTime = (long)(end - start).TotalMilliseconds;
                Console.WriteLine($"ENDED unit test {name}. Result: {result.Result}. Elapsed: {result.ElapsedTime} ms");
                Console.WriteLine("--------------------");

                if (System.IO.File.Exists(Constants.MockRecFlagFileName) || !String.IsNullOrEmpty(mockFile))
                {
                    MockStore.GetInstance().TestExecutionEnded();
                }
            }
            return result;
        }

        /// <summary>
        /// Works the same way as RunUnitTest, except that the test object's execute method receives
        /// REST connection settings and no mock context is set up.
        /// </summary>
        private GenericTestResult RunRestTest(string name)
        {
            GenericTestResult result = new GenericTestResult()
            {
                TestType = TestType.Rest
            };
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;
            try
            {
                XmlUtils.SaveAsSession("gxtest4", result, executionData.InternalResultsFile);

                start = DateTime.Now;
                var uri = new Uri(executionData.RestSettings.BaseURL);
                SdtRestSettings settingsSdt = new SdtRestSettings()
                {
                    gxTpr_Host = uri.Host,
                    gxTpr_Secure = uri.Scheme == "https",
                    gxTpr_Port = uri.Port,
                    gxTpr_Baseurl = uri.AbsolutePath,
                };
                Console.WriteLine($"STARTING REST test {name} with url {executionData.RestSettings.BaseURL} ...");
                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new Object[] { }, "execute", new Object[] { settingsSdt });
                end = DateTime.Now;
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.UpdateResult();
            }
            catch (Exception ex)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing REST test " + name + ". " + ex.Message);
                Logger.LogIfDebug(ex.StackTrace);
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.Result = ResultType.Error;
                result.ErrorMsg = ex.Message;
                result.ErrorStack = ex.StackTrace;
            }
            finally
            {
                result.Name = name;
                result.Start = start; ;
                result.End = end;
                result.ElapsedTime = (long)(end - start).TotalMilliseconds;
                Console.WriteLine($"ENDED REST test {name}. Result: {result.Result}. Elapsed: {result.ElapsedTime} ms");
                Console.WriteLine("--------------------");
            }
            return result;
        }

        /// <summary>
        /// Configures an SdtWebdriver from WebSettings and passes it to the test object's execute
        /// method. The driver is also told to report into the internal results file that is read
        /// back afterwards.
        /// </summary>
        private GenericTestResult RunWebTest(string name)
        {
            GenericTestResult result = new GenericTestResult()
            {
                TestType = TestType.Web,
                Browser = executionData.WebSettings.Browser.ToString(),
            };
            DateTime start = DateTime.MinValue;
            DateTime end = DateTime.MaxValue;

            // Created outside the try so that finally can always call silentend on it, whether or
            // not the test failed.
            SdtWebdriver webDriver = new SdtWebdriver();
            try
            {
                XmlUtils.SaveAsSession("gxtest4", result, executionData.InternalResultsFile);

                webDriver.setloglevel(executionData.WebSettings.LogLevel.ToString());
                webDriver.setxmlreporterfilepath(executionData.InternalResultsFile);
                webDriver.addcapability(Constants.WebDriversPath, executionData.DriversFolder);

                webDriver.setbaseurl(executionData.WebSettings.BaseURL);
                webDriver.setfileuploadbasepath(executionData.WebSettings.FileUploadBasePath);
                webDriver.setverifystopsexecution(executionData.WebSettings.VerifyStopsExecution);
                webDriver.setarguments(executionData.WebSettings.Arguments);
                webDriver.setscreenshotmode(executionData.WebSettings.ScreenshotMode.ToString());
                webDriver.sethtmlmode(executionData.WebSettings.HtmlMode.ToString());
                webDriver.setbrowser(executionData.WebSettings.Browser.ToString());
                webDriver.setfullpagescreenshot(executionData.WebSettings.FullPageScreenshot);

                start = DateTime.Now;
                Console.WriteLine("STARTING Web UI test " + name + "...");
                ClassLoader.Execute(name.ToLower(), executionData.KBNamespace, name.ToLower(), new Object[] { }, "execute", new Object[] { webDriver });
                end = DateTime.Now;
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.UpdateResult();
            }
            catch (Exception ex)
            {
                end = DateTime.Now;
                Console.WriteLine("error: executing web UI test " + name + ". " + ex.Message);
                Logger.LogIfDebug(ex.StackTrace);
                result = TestResultsReader.ReadFromXmlString(XmlUtils.ReadRootNode(executionData.InternalResultsFile).InnerText);
                result.Result = ResultType.Error;
                result.ErrorMsg = ex.Message;
                result.ErrorStack = ex.StackTrace;
            }
            finally
            {
                result.Name = name;
                result.Start = start;
                result.End = end;
                result.ElapsedTime = (long)(end - start).TotalMilliseconds;
                webDriver.silentend();
                Console.WriteLine($"ENDED Web UI test {name}. Result: {result.Result}. Elapsed: {result.ElapsedTime} ms");
                Console.WriteLine("--------------------");
            }
            return result;
        }

        /// <summary>
        /// Turns a procedure name into the name used to load it by prefixing "a" to the last
        /// dot-separated segment and lower-casing that segment only. For example, "SetUp" becomes
        /// "asetup", and "Tools.SetUp" becomes "Tools.asetup".
        /// </summary>
        private void RunProcedure(String name)
        {
            if (name.Contains('.'))
            {
                String[] names = name.Split('.');
                names[names.Length - 1] = "a" + names[names.Length - 1].ToLower();
                name = String.Join(".", names);
            }
            else
            {
                name = "a" + name.ToLower();
            }

            // The converted name is used as both the first and third arguments, and "execute" is
            // called with no parameters.
            ClassLoader.Execute(name, executionData.KBNamespace, name, new Object[] { }, "execute", new Object[] { });
        }
    }

    /// <summary>
    /// The entry point. The exit code is 0 after a completed run, 1 when no tests or suites are
    /// given, and -1 when an exception escapes.
    /// </summary>
    public class Program
    {
        public static int Main(String[] args)
        {
            // The only argument read is the path of the JSON file with the execution data.
            String jsonPath = args[0];
            Console.WriteLine("Execution data received " + jsonPath + "...");

            try
            {
                RunnerExecutionData executionData = GeneXus.Utils.JSONHelper.Deserialize<RunnerExecutionData>(System.IO.File.ReadAllText(jsonPath), System.Text.Encoding.Default);
                // Checks the totals of standalone tests and suites together. A suite with no tests
                // still counts as something to run.
                if (executionData.Tests.Count + executionData.Suites.Count == 0)
                {
                    Console.WriteLine("error: nothing to run");
                    return 1;
                }

                // Saves the finished result a final time, this time including the End time that
                // Execute sets after its last save.
                XmlUtils.SaveToFile(new Execution(executionData).Execute(), executionData.TargetResultsFile);

                Console.WriteLine("Execution ended successfully");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("error: GXtestRunner -> " + ex.Message);
                return -1;
            }
        }
    }
}
