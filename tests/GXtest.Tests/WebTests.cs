using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace GXtest.Tests
{
    /// <summary>
    /// Runs the web example (examples/web.json: headless Chromium on examples/web) once per runner for all the tests
    /// </summary>
    public class WebRuns
    {
        private readonly Dictionary<string, RunnerHost> hosts = new Dictionary<string, RunnerHost>();
        private readonly Dictionary<string, XDocument> results = new Dictionary<string, XDocument>();

        internal XDocument Results(string runner, out RunnerHost host)
        {
            lock (hosts)
            {
                if (!hosts.ContainsKey(runner))
                {
                    hosts[runner] = new RunnerHost();
                    results[runner] = hosts[runner].Run(runner, "web.json");
                }
                host = hosts[runner];
                return results[runner];
            }
        }
    }

    public class WebTests : IClassFixture<WebRuns>
    {
        private readonly WebRuns runs;

        public WebTests(WebRuns runs)
        {
            this.runs = runs;
        }

        private XElement WebTest(string runner, string name, out RunnerHost host)
        {
            var results = runs.Results(runner, out host);
            Assert.True(host.ExitCode == 0 && results != null, host.Output);
            return RunnerHost.Test(results, name);
        }

        private static XElement Step(XElement test, string nameAndParams)
        {
            return test.Element("Steps").Elements("Step").Single(s => (string)s.Element("NameAndParams") == nameAndParams);
        }

        private static string[] Field(XElement test, string field, params string[] namesAndParams)
        {
            return namesAndParams.Select(n => (string)Step(test, n).Element(field)).ToArray();
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void StartsChromeAndDrivesThePageByLocators(string runner)
        {
            var test = WebTest(runner, "WebTest", out var host);
            Assert.Equal("Chrome", (string)test.Element("Browser"));
            Assert.False(string.IsNullOrEmpty((string)test.Element("BrowserVersion")));
            var steps = new[] { "Go(file://" + host.WebFolder + "/web/form.html)", "TypeByID(vNAME,Ana)", "SelectByName(vCOUNTRY,Argentina)",
                "ClickByCSS(#BUTTONGREET)", "GetTextByXPath(//span[@id='TXTGREETING'])", "GetValueByID(vNAME)" };
            Assert.All(Field(test, "Result", steps), r => Assert.Equal("OK", r));
            Assert.Equal(new[] { "'Hello Ana from Argentina'", "'Ana'" }, Field(test, "Obtained", steps[4], steps[5]));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void DrivesThePageByGeneXusControlNames(string runner)
        {
            var test = WebTest(runner, "WebTest", out _);
            var steps = new[] { "Type(&Name,Bob)", "Select(&Country,Brazil)", "Select(&Gender,Female)", "Click(ButtonGreet)",
                "GetText(TxtGreeting)", "GetValue(&Country)", "GetText(&Gender)", "GetRowsCount(Grid1)", "GetText(&Product,2)", "GetMessages()" };
            Assert.All(Field(test, "Result", steps), r => Assert.Equal("OK", r));
            Assert.Equal(new[] { "'Hello Bob from Brazil'", "'BR'", "'Female'", "2", "'Coffee'", "[\"Greeting updated\"]" },
                Field(test, "Obtained", steps.Skip(4).ToArray()));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void TakesTheRowOfAPrefixedControlAndTypesAKeyAsAKey(string runner)
        {
            var test = WebTest(runner, "WebTest", out _);
            Assert.Equal(new[] { "'Coffee'", "''" }, Field(test, "Obtained", "GetText(control=&Product,2)", "GetValue(&Name)"));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void SwitchesToAFrameAcceptsAnAlertAndGoesBack(string runner)
        {
            var test = WebTest(runner, "WebTest", out _);
            var steps = new[] { "SwitchFrame(FRAME1)", "GetTextByID(TXTFRAME)", "SwitchFrame()", "ClickByID(BUTTONALERT)", "GetAlertText()", "AlertAccept()",
                "ClickByLinkText(Second page)", "GetTitle()", "GoBack()", "GetTextByID(TEXTBLOCKNAME)" };
            Assert.All(Field(test, "Result", steps), r => Assert.Equal("OK", r));
            Assert.Equal(new[] { "'Inside the frame'", "'Customer saved'", "'Second page'", "'Name'" },
                Field(test, "Obtained", steps[1], steps[4], steps[7], steps[9]));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void VerifyPassesFailsAndStopsTheTestWhenSet(string runner)
        {
            var test = WebTest(runner, "WebTest", out _);
            Assert.Equal("OK", (string)Step(test, "Verify(Greeting by control names)").Element("Result"));
            var failed = Step(test, "Verify(A verification that fails; the test goes on)");
            Assert.Equal("EXCEPTION", (string)failed.Element("Result"));
            Assert.StartsWith("Verify(A verification that fails; the test goes on) failed", (string)failed.Element("Info"));
            Assert.Equal("EXCEPTION", (string)Step(test, "Verify").Element("Result"));
            Assert.Equal("'Invoice 42 paid'", (string)Step(test, "GetTextFromPDF(web/invoice.pdf)").Element("Obtained"));   // went on

            var host = new RunnerHost();
            host.WriteExecutionFile("webstop.json", File.ReadAllText(Path.Combine(RunnerHost.Examples, "web.json"))
                .Replace("results/web.xml", "results/webstop.xml").Replace("\"VerifyStopsExecution\": false", "\"VerifyStopsExecution\": true")
                .Replace(",\n    { \"Name\": \"WebTestMissing\", \"TestType\": \"Web\" }", string.Empty));
            var stopped = RunnerHost.Test(host.Run(runner, "webstop.json"), "WebTest");
            Assert.Equal("EXCEPTION", (string)stopped.Element("Result"));
            Assert.Contains("Test execution stopped", (string)stopped.Element("ErrorMsg"));
            Assert.Equal("Verify", (string)stopped.Element("Steps").Elements("Step").Last().Element("NameAndParams"));
            Assert.Equal(1, stopped.Descendants("NameAndParams").Count(n => (string)n == "Verify(A verification that fails; the test goes on)"));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void SavesScreenshotsOnDemandAndForFailedSteps(string runner)
        {
            var test = WebTest(runner, "WebTest", out var host);
            var onDemand = (string)Step(test, "TakeScreenshot(results/webtest_before.png,0)").Element("Screenshot");
            Assert.Equal(Path.Combine(host.WebFolder, "results", "webtest_before.png"), onDemand);
            Assert.True(new FileInfo(onDemand).Length > 0);
            var onError = (string)Step(test, "Verify").Element("Screenshot");
            Assert.True(File.Exists(onError), onError);
            Assert.NotEqual(onError, (string)Step(test, "Verify(A verification that fails; the test goes on)").Element("Screenshot"));
            Assert.Equal(string.Empty, (string)Step(test, "GoBack()").Element("Screenshot"));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void ComparesTwoImages(string runner)
        {
            var test = WebTest(runner, "WebTest", out _);
            var step = Step(test, "CompareImage(results/webtest_before.png , results/webtest_page2.png)");
            Assert.Equal("OK", (string)step.Element("Result"));
            var similarity = int.Parse((string)step.Element("Obtained"));
            Assert.InRange(similarity, 1, 99);
            Assert.True(File.Exists((string)step.Element("Screenshot")));
        }

        [Theory]
        [InlineData("dotnet")]
        [InlineData("netcore")]
        public void ASelectorThatMatchesNothingIsAnErrorWithItsMessage(string runner)
        {
            var test = WebTest(runner, "WebTestMissing", out _);
            Assert.Equal("EXCEPTION", (string)test.Element("Result"));
            Assert.Equal("Command ClickByID(BUTTONDELETE) failed", (string)test.Element("ErrorMsg"));
            var step = test.Element("Steps").Elements("Step").Last();
            Assert.Equal(new[] { "ClickByID(BUTTONDELETE)", "EXCEPTION" }, new[] { (string)step.Element("NameAndParams"), (string)step.Element("Result") });
            Assert.Contains("Element with Id='BUTTONDELETE' not found", (string)step.Element("Info"));
            Assert.True(File.Exists((string)step.Element("Screenshot")));
        }
    }
}
