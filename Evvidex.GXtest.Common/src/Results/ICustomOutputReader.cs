/*
 * Contract for turning text read from a StreamReader into a list of SDTestResult objects.
 */
using Evvidex.GXtest.Common.Results.Tests;
using System.Collections.Generic;
using System.IO;

namespace Evvidex.GXtest.Common.Results
{
    public interface  ICustomOutputReader
    {
        List<SDTestResult> ProcessOutput(StreamReader stream);
    }
}
