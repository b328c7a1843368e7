/*
 * Gathers enabled test objects from a KB model into TestsSelection instances or name lists, and
 * groups SD UI tests by the main object each one targets. Before a run it attaches a mock file to
 * every unit test in the runner data. After a run it pads an execution result with Canceled
 * entries for suites and tests that produced no result. It can also rewrite a test's generated
 * data provider so that chosen assertions expect their obtained values, and it finds or creates
 * the tests module. Failures in SetAsExpected and in target lookup are logged through ConsoleLog.
 */
using System.Collections.Generic;

using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;
using Artech.Genexus.Common.Objects;

using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Settings;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Utils;

using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Execution;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using Evvidex.GXtest.Common.Results.Suite;
using Evvidex.GXtest.Common.Results.Tests;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.TestGen;
using static Evvidex.GXtest.BL.Package.Properties;

namespace Evvidex.GXtest.BL.Tests
{
	public static class TestsManager
	{
		/// <summary>
		/// Returns the qualified names of enabled SD UI test procedures, in the order
		/// TestObjectsHelper yields them.
		/// </summary>
		public static List<string> GetAllEnabledSDUITestsNames(KBModel designModel)
		{
			List<string> uiTestsSD = new List<string>();

			IEnumerable<Procedure> uiTests = TestObjectsHelper.GetEnabledSDUITestObjects(designModel);

			foreach (Procedure test in uiTests)
			{
				string testName = test.QualifiedName.ToString();
				uiTestsSD.Add(testName);
			}

			return uiTestsSD;
		}

		/// <summary>
		/// Sets MockFile on each unit test, both top-level and inside each suite. One cache is
		/// shared for the whole call, so a test name that appears in several suites is resolved
		/// only once.
		/// </summary>
		public static void LoadMockFileNames(this RunnerExecutionData executionData, KBModel model)
		{
			Dictionary<string, string> loadedTests = new Dictionary<string, string>();
			foreach (Test test in executionData.Tests.FindAll(t => t.TestType == TestType.UnitTest))
			{
				test.MockFile = GetMockFileName(loadedTests, model, test.Name);
			}

			foreach (Suite suite in executionData.Suites)
			{
				foreach (Test test in suite.Tests.FindAll(t => t.TestType == TestType.UnitTest))
				{
					test.MockFile = GetMockFileName(loadedTests, model, test.Name);
				}
			}
		}

		/// <summary>
		/// Memoizes by test name: the first call resolves the procedure and asks MockHelper, and
		/// later calls return the cached value, null included.
		/// </summary>
		private static string GetMockFileName(Dictionary<string, string> loadedTests, KBModel model, string testName)
		{
			if (!loadedTests.ContainsKey(testName))
			{
				string mockFile = MockHelper.GetMockFileName(ProcedureHandler.GetProcedureObject(model, testName));
				loadedTests.Add(testName, mockFile);
				return mockFile;
			}
			else
			{
				return loadedTests[testName];
			}

		}

		/// <summary>
		/// Groups SD test names by their target main object. Tests with no target, or whose
		/// target's IsMain is false, are logged and left out. Example: A and B target panel P and C
		/// has no target, giving {P: [A, B]} and one error for C.
		/// </summary>
		public static Dictionary<KBObjectReference, List<string>> GetMainObjectsForTests(KBModel model, List<string> uiTestsSD)
		{
			Dictionary<KBObjectReference, List<string>> mainObjectsWithTestsList = new Dictionary<KBObjectReference, List<string>>();

			foreach (string testName in uiTestsSD)
			{
				KBObjectReference mainObj = GetMainObjectForSDTest(testName, model);
				if (mainObj == null)
				{
					ConsoleLog.AddErrorMessage(string.Format(Messages.TestWithoutTarget, testName));
				}
				else if (!mainObj.GetKBObject(model).GetPropertyValue<bool>("IsMain"))
				{
					ConsoleLog.AddErrorMessage(string.Format(Messages.TargetNotMain, mainObj.GetFullQualifiedName(model), testName));
				}
				else if (mainObjectsWithTestsList.ContainsKey(mainObj))
				{
					mainObjectsWithTestsList[mainObj].Add(testName);
				}
				else
				{
					mainObjectsWithTestsList[mainObj] = new List<string>() { testName };
				}
			}

			return mainObjectsWithTestsList;
		}

		private static KBObjectReference GetMainObjectForSDTest(string testName, KBModel model)
		{
			// A null property value casts to null, and the caller reports that as a test without a
			// target.
			return (KBObjectReference)Procedure.Get(model, new QualifiedName(testName)).GetPropertyValue(TestObjectsHelper.SDTestTargetProperty);
		}

		/// <summary>
		/// Web tests come first in RunnerTests and AllKeys, then REST, then unit. SD names are
		/// assigned rather than joined, replacing the empty list of the new selection.
		/// </summary>
		public static TestsSelection GetAllEnabledTestsSelection(KBModel model)
		{
			TestsSelection selection = new TestsSelection();

			selection.Join(GetAllEnabledWebUITestsSelection(model));
			selection.Join(GetAllEnabledRestTestsSelection(model));
			selection.MobileTestsNames = GetAllEnabledSDUITestsNames(model);
			selection.Join(GetAllEnabledUnitTestsSelection(model));
			return selection;
		}

		public static TestsSelection GetAllEnabledRestTestsSelection(KBModel model)
		{
			TestsSelection selection = new TestsSelection();
			IEnumerable<Procedure> restTests = TestObjectsHelper.GetEnabledRestTestObjects(model);
			foreach (Procedure test in restTests)
			{
				// The object's key string goes to AllKeys beside the runner test.
				selection.AddTest(test, TestType.Rest, test.Key.ToString());
			}

			return selection;
		}

		public static TestsSelection GetAllEnabledWebUITestsSelection(KBModel model)
		{
			TestsSelection selection = new TestsSelection();
			IEnumerable<Procedure> webUiTests = TestObjectsHelper.GetEnabledWebUITestObjects(model);
			foreach (Procedure test in webUiTests)
			{
				selection.AddTest(test, TestType.Web, test.Key.ToString());
			}

			return selection;
		}

		public static TestsSelection GetAllEnabledUnitTestsSelection(KBModel model)
		{
			TestsSelection selection = new TestsSelection();
			IEnumerable<Procedure> unitTests = TestObjectsHelper.GetEnabledUnitTestObjects(model);
			foreach (Procedure test in unitTests)
			{
				selection.AddTest(test, TestType.UnitTest, test.Key.ToString());
			}

			return selection;
		}

		/// <summary>
		/// AddTest(KBObject) derives each test's type, so SD tests land in the mobile names and any
		/// other type outside unit, web and REST is dropped.
		/// </summary>
		public static TestsSelection GetAllEnabledTestsSelection(Module module)
		{
			TestsSelection selection = new TestsSelection();


			IEnumerable<Procedure> tests = TestObjectsHelper.GetEnabledTestObjects(module);

			foreach (Procedure test in tests)
			{
				selection.AddTest(test);
			}

			return selection;
		}

		/// <summary>
		/// Finds the test by name and takes its single directly called generated data provider. It
		/// replaces the expected values for the selected assertions with the obtained ones,
		/// re-tabulates the source and saves. Finding no such data provider, or more than one, logs
		/// an error and changes nothing.
		/// </summary>
		public static void SetAsExpected(KBModel model, TestResult testResult, List<Assertion> assertionsSelectedToModify)
		{
			try
			{
				KBObject testObj = ObjectHandler.ResolveObjectName(model, null, testResult.Name);

				if (testObj == null)
				{
					ConsoleLog.AddErrorMessage(string.Format(Messages.TestNotFound, testResult.Name));
					return;
				}

				// Only DataProvider objects whose generated-object property is true count as
				// matches; other callees are ignored.
				CallTreeGetter callTreeGetter = new CallTreeGetter(model, x =>
				{
					DataProvider dp = x as DataProvider;
					return dp != null && dp.GetPropertyValue<bool>(Properties.General.GeneratedObjectPropertyName);
				});

				// The depth argument of 1 means only the direct children of the test node are
				// examined.
				List<TreeNode<KBObject>> callTree = callTreeGetter.GetCallTree(testObj, false, 1).Children;
				if (callTree.Count > 1)
				{
					ConsoleLog.AddErrorMessage(Messages.SeveralDPsReferenced);
					return;
				}

				DataProvider dataProvider = callTree.Count == 1 ? callTree[0].Item as DataProvider : null;

				if (dataProvider == null)
				{
					ConsoleLog.AddErrorMessage(Messages.LinkedDPNotFound);
					return;
				}

				string newDataProviderSourceCode = GenUtils.ReplaceExpectedValuesByObtainedOnes(assertionsSelectedToModify, dataProvider);
				dataProvider.DataProviderSource.Source = StringUtils.TabulateDataProviderSourceCode(newDataProviderSourceCode);
				dataProvider.Dirty = true;
				dataProvider.Save();
				ConsoleLog.AddInfoMessage(string.Format(Messages.SetAsExpectedSuccessMsg, assertionsSelectedToModify.Count, dataProvider.QualifiedNameString));
			}
			catch (ValidationException e)
			{
				ConsoleLog.AddErrorMessage(Messages.SetObtainedAsExpectedFailed + e.FullMessage);
			}
			catch (System.Exception e)
			{
				ConsoleLog.AddErrorMessage(Messages.SetObtainedAsExpectedFailed + e.Message);
			}
		}

		/// <summary>
		/// Looks for the configured module under parent, or under the root module when parent is
		/// null, and creates it if it is absent, so repeated calls return the same module.
		/// </summary>
		public static Module GetTestsModule(KBModel model, Module parent = null)
		{
			string testsModuleName = ConfigSettings.TestsModuleName;

			Module module = Module.Get(model, new Artech.Architecture.Common.Objects.QualifiedName(parent ?? model.RootModule, testsModuleName));

			if (module == null)
			{
				module = FolderHandler.CreateModule(model, testsModuleName, parent);
			}

			return module;
		}

		/// <summary>
		/// Expects results in the same order as requested and fills the missing tail by index.
		/// Example: with 3 suites requested and 1 suite result, Canceled results are added for
		/// suites[1] and suites[2].
		/// </summary>
		public static void LoadCancelledObjects(ExecutionData data, ExecutionResult results)
		{
			int currentResultsSize = results.ResultsCount;
			// Nullable arithmetic: if RunnerExecData.Tests is null the sum is null, the comparison
			// below is false, and nothing is added.
			int? testObjectRequested = (data.SDTests?.Count ?? 0) + data.RunnerExecData.Tests?.Count + data.RunnerExecData?.Suites.Count;
			if (currentResultsSize < testObjectRequested)
			{
				for (int i = results.SuiteResults.Count; i < data.RunnerExecData.Suites.Count; ++i)
				{
					SuiteResult sres = new SuiteResult()
					{
						Name = data.RunnerExecData.Suites[i].Name,
						Result = ResultType.Canceled
					};
					results.SuiteResults.Add(sres);
				}

				// Continues from the current TestResults count. SD and Pbt tests yield no result
				// here.
				for (int i = results.TestResults.Count; i < data.RunnerExecData.Tests.Count; ++i)
				{
					Test test = data.RunnerExecData.Tests[i];

					TestResult testResult = null;
					switch (test.TestType)
					{
						case TestType.UnitTest:
							testResult = new UnitTestResult
							{
								Name = test.Name,
								Result = ResultType.Canceled
							};
							break;
						case TestType.Rest:
							testResult = new RestTestResult
							{
								Name = test.Name,
								Result = ResultType.Canceled
							};
							break;
						case TestType.Web:
							testResult = new WebTestResult
							{
								Name = test.Name,
								Result = ResultType.Canceled
							};
							break;
						case TestType.SD:
							break;
						case TestType.Pbt:
							break;
					}

					// Explicitly ignore Mobile and PBT tests

					if (testResult != null)
					{
						results.TestResults.Add(testResult);
					}
				}

				if(data.SDTests?.Count > 0)
				{
					// When SD tests plus runner tests outnumber the test results, every SD test
					// name receives a Canceled result.
					if (data.SDTests?.Count + data.RunnerExecData.Tests.Count > results.TestResults.Count)
					{
						foreach (string sdTest in data.SDTests)
						{
							TestResult testResult = new SDTestResult()
							{
								Name = sdTest,
								Result = ResultType.Canceled
							};
							results.TestResults.Add(testResult);
						}
					}
				}
			}
		}

		public static Test GetTestInfo(TestSuiteStep testStep)
		{
			TestType testType = TestObjectsHelper.GetTestType(testStep.Test);
			// Carries the step's continue-on-error, iteration and retry settings, with the type
			// taken from the step's test object.
			return new Test(testStep.Test.QualifiedNameString, testStep.ContinueOnError, testStep.Iterations,
				testType, testStep.RetriesOnError);
		}
	}
}
