// Stand-in for the GeneXus Server link data of the GeneXus SDK (Artech.Architecture.Common.Services.TeamDevData.Client), read from the KB's properties.
using Artech.Architecture.Common.Objects;

namespace Artech.Architecture.Common.Services.TeamDevData.Client
{
    public class TeamDevelopmentData
    {
        public TeamDevelopmentData(KBModel model)
        {
            Model = model;
            Url = model?.KB?.Properties.GetPropertyValueString(KnowledgeBase.ServerUrlProperty) ?? string.Empty;
            User = model?.KB?.Properties.GetPropertyValueString(KnowledgeBase.ServerUserProperty) ?? string.Empty;
            Password = string.Empty;
        }

        public KBModel Model { get; }
        public string Url { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }
}
