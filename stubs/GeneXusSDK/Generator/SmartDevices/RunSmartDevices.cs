// Stand-in for the Smart Devices test runner of the GeneXus SDK (Artech.Generator.SmartDevices.Run): no generator or device here; a run gives back the output a host recorded.
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common.Entities;
using Artech.Udm.Framework;
using System.IO;
using System.Linq;

namespace Artech.Generator.SmartDevices.Run
{
    public class RunSmartDevices
    {
        private readonly GxGenerator generator;

        public RunSmartDevices(GxGenerator generator)
        {
            this.generator = generator;
        }

        /// <summary>
        /// What a device run printed (an Android JUnit XML or an Xcode console log), as a host recorded it; the stand-in
        /// has no generator and no device, so a run gives this back.
        /// </summary>
        public static string RecordedOutputFile { get; set; }

        /// <summary>
        /// Runs the UI tests of a main object on a device. Options: "outputFormat=...;outputFilePath=...;testNames=a,b".
        /// With a recorded run it writes that output to outputFilePath and answers true; without, it reports that
        /// there is no device and answers false.
        /// </summary>
        public bool Test(KBModel model, EntityKey mainObject, string options)
        {
            if (!string.IsNullOrEmpty(RecordedOutputFile) && File.Exists(RecordedOutputFile))
            {
                string outputFile = (options ?? string.Empty).Split(';').Where(o => o.StartsWith("outputFilePath=")).Select(o => o.Substring("outputFilePath=".Length)).FirstOrDefault();
                if (!string.IsNullOrEmpty(outputFile))
                {
                    File.Copy(RecordedOutputFile, outputFile, true);
                    return true;
                }
            }
            CommonServices.Output?.AddErrorLine("General", $"Cannot run Smart Devices tests of {model.Objects.Get(mainObject)?.QualifiedNameString}: no device or emulator in the stand-in ({generator}).");
            return false;
        }
    }
}
