/*
 * Parses test console output line by line into SDTestResult objects. A small state machine waits
 * for a test-started line, then a start-time line, then collects step lines until a passed or
 * failed line closes the test. Assertion-failure lines seen in between set the error message. Each
 * line is tried only against the patterns the current state allows, so out-of-order lines are
 * ignored rather than rejected. The date, error and item list carry across lines and are reset
 * when a test closes or a new one starts.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results.Tests;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Evvidex.GXtest.Common.Results
{
    public class XcodeOutputReader : ICustomOutputReader
    {
        /// <summary>
        /// Matches e.g. Test Case '-[AppTests.LoginTests testLogin]' passed (1.234 seconds). and
        /// captures Login, passed and 1.234; the method must begin with test, which is left out of
        /// the captured name.
        /// </summary>
        private static readonly Regex TestEndedRegEx = new Regex(@"Test Case '-\[[a-zA-Z0-9_]+\.[a-zA-Z0-9_]+ test(?<testname>[a-zA-Z0-9_]+)\]' (?<result>(passed|failed)) \((?<elapsed>[0-9\.]+) seconds\)\.");
        private static readonly Regex TestStartedRegEx = new Regex(@"Test Case '-\[[a-zA-Z0-9_]+\.[a-zA-Z0-9_]+ test(?<testname>[a-zA-Z0-9_]+)\]' started\.");
        /// <summary>
        /// Needs a four-digit year, two-digit month, day, hour, minute and second, and three-digit
        /// milliseconds, in the layout yyyy-MM-dd HH:mm:ss.fff.
        /// </summary>
        private static readonly Regex TestStartTimeRegEx = new Regex(@"Start Test at (?<year>[0-9]{4})-(?<month>[0-9]{2})-(?<day>[0-9]{2}) (?<hour>[0-9]{2}):(?<minute>[0-9]{2}):(?<second>[0-9]{2})\.(?<milli>[0-9]{3})");
        /// <summary>
        /// The message must run to the line end using only letters, digits, apostrophes and spaces;
        /// any other character means no match and the line is ignored.
        /// </summary>
        private static readonly Regex TestAssertionFailedRegEx = new Regex(@"Assertion Failure: [a-zA-Z0-9\.: ]*- (?<errMsg>[a-zA-Z0-9' ]*)$");
        /// <summary>
        /// Matches lines like "t =    1.25s Tap button": the seconds need a decimal part, and the
        /// description must start with a capital letter and run to the line end.
        /// </summary>
        private static readonly Regex TestStepRegEx = new Regex(@"t = \s*(?<stepElapsed>[0-9]+\.[0-9]+)s (?<stepDesc>[A-Z][a-zA-Z0-9' &]*)$");
        private enum ReadState
        {
            StartTest,
            StartTime,
            StepItem,
            EndTest
        }

        public List<SDTestResult> ProcessOutput(StreamReader stream)
        {
            List<SDTestResult> results = new List<SDTestResult>();
            ReadState currentState = ReadState.StartTest;
            String currentTestName;
            ResultType currentTestResult;
            // previousStepElapsedMs holds the cumulative time of the last accepted step, so each
            // Command can store the difference.
            long currentDurationMs, previousStepElapsedMs = 0;
            DateTime currentDate = new DateTime();
            String currentError = String.Empty;
            List<Item> testItems = new List<Item>();
            String consoleLine;
            // Branches are tried in order and at most one runs per line; a line matching nothing,
            // or only a pattern its state doesn't allow, is skipped.
            while ((consoleLine = stream.ReadLine()) != null)
            {
                // The name captured here is not stored; the result line supplies the name. A fresh
                // list is created rather than the old one cleared, so earlier results keep their
                // steps.
                if ((currentState == ReadState.StartTest) &&
                    ReadTestCaseStart(consoleLine, out currentTestName))
                {
                    currentState = ReadState.StartTime;
                    testItems = new List<Item>();
                    previousStepElapsedMs = 0;
                }
                else if ((currentState == ReadState.StartTime) && ReadTestCaseStartTime(consoleLine, out currentDate))
                {
                    currentState = ReadState.StepItem;
                }
                else if ((currentState == ReadState.StepItem) && ReadTestCaseStep(consoleLine, out String stepDesc, out long stepElapsedMs))
                {
                    testItems.Add(new Command() {
                        NameAndParams = stepDesc, 
                        Time = (int)(stepElapsedMs - previousStepElapsedMs)
                    });
                    previousStepElapsedMs = stepElapsedMs;
                }
                else if ((currentState == ReadState.EndTest || currentState == ReadState.StepItem) &&
                        ReadTestCaseError(consoleLine, out string testError))
                {
                    // A later failure line overwrites an earlier one, so only the last message is
                    // kept.
                    currentError = testError;
                    continue;
                }
                else if ((currentState == ReadState.EndTest || currentState == ReadState.StepItem) && 
                    ReadTestCaseResult(consoleLine, out currentTestName, out currentTestResult, out currentDurationMs))
                {
                    currentState = ReadState.StartTest;
                    // A failed test marks its last recorded step as the failing one; the cast
                    // holds because only this loop adds items, all of them Commands.
                    if (currentTestResult == ResultType.ERROR && testItems.Count > 0)
                    {
                        (testItems[testItems.Count - 1] as Command).Result = ResultType.ERROR;
                    }
                    results.Add(new SDTestResult(currentTestName, currentTestResult, currentDate, currentDurationMs, currentError, testItems)
                    {
                        End = currentDate.AddMilliseconds(currentDurationMs)
                    });
                    
                    // Resets date and error so a failure message cannot carry into the next test.
                    currentDate = new DateTime();
                    currentError = String.Empty;
                }
            }
            return results;
        }

        private static bool ReadTestCaseStart(string line, out string testName)
        {
            testName = String.Empty;
            Match matchTestStarted = TestStartedRegEx.Match(line);
            if (matchTestStarted.Success)
            {
                testName = matchTestStarted.Groups["testname"].Value;
            }

            return matchTestStarted.Success;
        }

        /// <summary>
        /// The DateTime has Kind Unspecified and keeps the logged clock time; an impossible value
        /// such as month 13 makes the constructor throw, and the exception escapes ProcessOutput.
        /// </summary>
        private static bool ReadTestCaseStartTime(string line, out DateTime start)
        {
            start = new DateTime();
            Match match = TestStartTimeRegEx.Match(line);
            if (match.Success)
            {
                int year = int.Parse(match.Groups["year"].Value);
                int month = int.Parse(match.Groups["month"].Value);
                int day = int.Parse(match.Groups["day"].Value);
                int hour = int.Parse(match.Groups["hour"].Value);
                int minutes = int.Parse(match.Groups["minute"].Value);
                int seconds = int.Parse(match.Groups["second"].Value);
                int milli = int.Parse(match.Groups["milli"].Value);
                start = new DateTime(year, month, day, hour, minutes, seconds, milli);
            }
            return match.Success;
        }

        private static bool ReadTestCaseError(string line, out string errorMessage)
        {
            errorMessage = String.Empty;
            Match matchError = TestAssertionFailedRegEx.Match(line);
            if (matchError.Success)
            {
                errorMessage = matchError.Groups["errMsg"].Value;
            }

            return matchError.Success;
        }

        /// <summary>
        /// Without a match, the results are ERROR and 0 ms. A matched elapsed text that won't
        /// parse, such as 1.2.3, keeps 0 ms, and the cast truncates, so 1.2345 s gives 1234 ms.
        /// </summary>
        private static bool ReadTestCaseResult(string line, out string testName, out ResultType result, out long elapsedMs)
        {
            testName = string.Empty;
            result = ResultType.ERROR;
            elapsedMs = 0;
            Match match = TestEndedRegEx.Match(line);
            if (match.Success)
            {
                testName = match.Groups["testname"].Value;
                result = (match.Groups["result"].Value == "passed") ? ResultType.SUCCESS : ResultType.ERROR;
                // en-US keeps the dot as decimal separator whatever the machine culture.
                NumberFormatInfo infoNumber = CultureInfo.CreateSpecificCulture("en-US").NumberFormat;
                if (double.TryParse(match.Groups["elapsed"].Value, NumberStyles.Number, infoNumber, out double elapsed))
                {
                    elapsedMs = (long)(elapsed * 1000);
                }
            }

            return match.Success;
        }

        private static bool ReadTestCaseStep(string line, out string stepDesc, out long stepElapsedMs)
        {
            stepDesc = string.Empty;
            stepElapsedMs = 0;

            Match matchStep = TestStepRegEx.Match(line);
            bool isValid = matchStep.Success;
            if (isValid)
            {
                stepDesc = matchStep.Groups["stepDesc"].Value;
                NumberFormatInfo infoNumber = CultureInfo.CreateSpecificCulture("en-US").NumberFormat;
                if (double.TryParse(matchStep.Groups["stepElapsed"].Value, NumberStyles.Number, infoNumber, out double elapsedSeconds))
                {
                    stepElapsedMs = (long)(elapsedSeconds * 1000); // to milliseconds
                }

                // Set Up and Tear Down lines match the pattern but are reported as not valid, so
                // they add no Command and don't move the step clock.
                if (stepDesc == "Set Up" || stepDesc == "Tear Down")
                {
                    isValid = false;
                }
            }

            return isValid;
        }
    }
}
