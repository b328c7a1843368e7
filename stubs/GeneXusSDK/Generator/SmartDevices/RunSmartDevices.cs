// Stand-in for the Smart Devices test runner of the GeneXus SDK (Artech.Generator.SmartDevices.Run): no devices in the stand-in.
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Genexus.Common.Entities;
using Artech.Udm.Framework;

namespace Artech.Generator.SmartDevices.Run
{
    public class RunSmartDevices
    {
        private readonly GxGenerator generator;

        public RunSmartDevices(GxGenerator generator)
        {
            this.generator = generator;
        }

        /// <summary>Runs the UI tests of a main object on a device; the stand-in has none, so it reports that and answers false.</summary>
        public bool Test(KBModel model, EntityKey mainObject, string options)
        {
            CommonServices.Output?.AddErrorLine("General", $"Cannot run Smart Devices tests of {model.Objects.Get(mainObject)?.QualifiedNameString}: no device or emulator in the stand-in ({generator}).");
            return false;
        }
    }
}
