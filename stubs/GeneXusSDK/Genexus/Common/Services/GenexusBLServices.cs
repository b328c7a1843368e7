// Stand-in for the GeneXus run services of the GeneXus SDK (Artech.Genexus.Common.Services): the stand-in has no generated application to run.
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services;
using Artech.Udm.Framework;

namespace Artech.Genexus.Common.Services
{
    public static class GenexusBLServices
    {
        public static IRunService Run { get; set; } = new RunService();

        public static LanguageService Language { get; } = new LanguageService();
    }

    public interface IRunService
    {
        void InitializeExecutionEnvironment(KBModel targetModel, object options);
        bool Execute(KBModel targetModel, EntityKey key);
        bool Execute(KBModel targetModel, EntityKey key, string parameters);
    }

    /// <summary>Runs a generated object. The stand-in generates nothing, so it reports that and answers false.</summary>
    public class RunService : IRunService
    {
        public void InitializeExecutionEnvironment(KBModel targetModel, object options)
        {
            CommonServices.Output?.AddLine("General", $"Execution environment of {targetModel} ready (no generated application in the stand-in).");
        }

        public bool Execute(KBModel targetModel, EntityKey key) => Execute(targetModel, key, null);

        public bool Execute(KBModel targetModel, EntityKey key, string parameters)
        {
            KBObject obj = targetModel.Objects.Get(key);
            CommonServices.Output?.AddErrorLine("General", $"Cannot run {obj?.GetFullName() ?? key?.ToString()}: the stand-in has no generated application.");
            return false;
        }
    }
}
