using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.IO;
using Artech.Genexus.Common.Entities;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Mock;
using Evvidex.GXtest.BL.TestExecution;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.Common.Results;
using GXtest.Examples;
using Xunit;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace GXtest.Tests
{
    /// <summary>Data mocking from the business layer: StockTest's queries recorded into a File object, then played back.</summary>
    public class MockingTests
    {
        private const string Query = "SELECT [ProductStock] FROM [Product] WHERE [ProductId] = 1";

        private static string Web(KnowledgeBase kb) => Path.Combine(kb.Location, kb.DesignModel.Environment.TargetModel.TargetPath, "web");

        /// <summary>Opens a stand-in KB with StockTest (built into its web/bin) with the IDE's packages folder at out/</summary>
        private static void WithKB(GeneratorType generator, Action<KnowledgeBase, Procedure> job)
        {
            var packages = PathHelper.PackagesPath;
            var current = KnowledgeBase.Current;
            PathHelper.PackagesPath = Path.Combine(RunnerHost.Root, "out");
            try
            {
                var kb = DemoKB.Open(Path.Combine(Path.GetTempPath(), "gxtest-kb-" + Guid.NewGuid().ToString("N")), generator);
                job(kb, DemoKB.UnitTest(kb.DesignModel, "StockTest"));
            }
            finally
            {
                PathHelper.PackagesPath = packages;
                KnowledgeBase.Current = current;
            }
        }

        // Executor.RunTests after its licence check, in its order (RunMockRecordingUnitTest sets recordingMock before it)
        private static ExecutionResult RunBehindLicenceCheck(ExecutionData data, bool recordingMock)
        {
            var executor = new Executor(data);
            var generator = KBManager.GetGeneratorType(data.DesignModel);
            string currentMockDir = string.Empty;
            executor.SetUp();
            typeof(Executor).GetField("recordingMock", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(executor, recordingMock);
            if (!recordingMock && (bool)Call(executor, "ShouldUseMockData"))
                TestsManager.LoadMockFileNames(data.RunnerExecData, data.DesignModel);
            data.LoadDefaultProperties(generator);
            Call(data, "SetDefaultFilesLocations");
            if (!recordingMock && Mocking.IsMockingAvailable(generator) && data.RunnerExecData.AnyMockedTest())
            {
                var args = new object[] { data.DesignModel.KB.Location, data.TargetModel.TargetPath, generator, null };
                Assert.True((bool)typeof(Mocking).GetMethod("SetUpPlayMode", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args));
                currentMockDir = (string)args[3];
            }
            Call(executor, "SetUpCoverage");
            Assert.True((bool)Call(executor, "ExecuteTestsRunner"));
            var result = TestResultsReader.ReadResultsFromXML(data.RunnerExecData.TargetResultsFile);
            Mocking.DisableCache(currentMockDir);
            return result;
        }

        private static object Call(object target, string method)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
        }

        private static string Obtained(ExecutionResult result)
        {
            var test = (Evvidex.GXtest.Common.Results.Tests.UnitTestResult)result.TestResults.Single();
            Assert.Equal(ResultType.OK, test.Result);
            return test.Items.OfType<Assertion>().Single().Obtained;
        }

        [Theory]
        [InlineData(GeneratorType.NETCore3)]
        [InlineData(GeneratorType.NET)]
        public void RecordingLeavesTheQueriesInAFileObjectLinkedToTheTest(GeneratorType generator)
        {
            WithKB(generator, (kb, test) =>
            {
                string webDir = null, devConfigFilePath = null;
                Assert.True(Mocking.SetUpRecordingMode(kb.DesignModel, ref webDir, ref devConfigFilePath));
                var result = RunBehindLicenceCheck(new ExecutionData(kb.DesignModel, new TestsSelection(test)), true);
                Mocking.DisableCache(devConfigFilePath);
                string fileName = Mocking.ProcessMockResults(kb.DesignModel, test.QualifiedNameString, webDir, out _);

                Assert.Equal("10", Obtained(result));
                var file = MockHelper.GetMockFileKBObject(test);
                Assert.Equal(fileName, file.QualifiedNameString);
                Assert.Contains(Query, Encoding.UTF8.GetString(file.BlobPart.Data));
                Assert.Equal(Path.Combine(".", "StockTest_mockingData.json"), MockHelper.GetMockFileName(test));
            });
        }

        [Theory]
        [InlineData(GeneratorType.NETCore3)]
        [InlineData(GeneratorType.NET)]
        public void PlayServesTheRecordedAnswersThroughTheExecutionFile(GeneratorType generator)
        {
            WithKB(generator, (kb, test) =>
            {
                // the test's File object holds a recording of stock 10; the database now says 3
                var recording = Path.Combine(Path.GetTempPath(), "gxtest-rec-" + Guid.NewGuid().ToString("N"), "StockTest_mockingData.json");
                Directory.CreateDirectory(Path.GetDirectoryName(recording));
                File.WriteAllText(recording, "[{\"Key\": \"" + Query + "\", \"Value\": {\"Data\": [[10]]}}]");
                MockHelper.SaveMockFile(kb.DesignModel, test.QualifiedNameString, recording);
                File.WriteAllText(Path.Combine(Web(kb), "data", "stock.txt"), "3");
                // the build extracts the File object into the web folder
                var file = MockHelper.GetMockFileKBObject(test);
                File.WriteAllBytes(Path.Combine(Web(kb), MockHelper.GetMockFileName(test)), file.BlobPart.Data);

                var result = RunBehindLicenceCheck(new ExecutionData(kb.DesignModel, new TestsSelection(test)), false);

                Assert.Equal("10", Obtained(result));
                Assert.Equal("2", File.ReadAllText(Path.Combine(Web(kb), "data", "stock.txt")));
            });
        }
    }
}
