// Stand-in for the GeneXus MSBuild task base of the tasks that may talk to a GeneXus Server (Artech.MsBuild.Common.GeneXusServerTask).
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services.TeamDevData.Client;

namespace Artech.MsBuild.Common
{
    /// <summary>A task on the open KB with the GeneXus Server credentials given to it (ServerUserName, ServerPassword).</summary>
    public abstract class GeneXusServerTask : ArtechTask
    {
        public string ServerUserName { get; set; }
        public string ServerPassword { get; set; }

        /// <summary>The KB's design model.</summary>
        public KBModel Model => KB?.DesignModel;

        /// <summary>The KB's GeneXus Server link data with the credentials given to the task.</summary>
        public TeamDevelopmentData NewData
        {
            get
            {
                TeamDevelopmentData data = new TeamDevelopmentData(Model);
                if (!string.IsNullOrEmpty(ServerUserName))
                    data.User = ServerUserName;
                data.Password = ServerPassword ?? string.Empty;
                return data;
            }
        }

        /// <summary>Starts the task: its output goes to the build log.</summary>
        public void InitializeTask()
        {
            OutputSubscribe();
        }
    }
}
