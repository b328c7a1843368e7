/*
 * Result of one device test run, built by the Android and Xcode output readers, adding device name
 * and OS version to TestResult; it serializes under the element name SDTest.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Evvidex.GXtest.Common.Results.Tests
{
    [Serializable]
    [XmlRoot(ElementName = "SDTest")]
    public class SDTestResult : TestResult
    {
        public string DeviceName { get; set; }
        public string OSVersion { get; set; }

        public SDTestResult() : base()
        {
            Items = new List<Item>();
        }

        /// <summary>
        /// End is start plus the duration in milliseconds; a start of 12:00:00.000 with 2500 gives
        /// 12:00:02.500.
        /// </summary>
        public SDTestResult(string name, ResultType result, DateTime startedAt, long duration, string message, List<Item> items)
        {
            Name = name;
            Result = result;
            Start = startedAt;
            ElapsedTime = duration;
            End = startedAt.AddMilliseconds(duration);
            ErrorMsg = message;
            Items = items;
        }
    }
}
