using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Services.TeamDevData.Client;

namespace Evvidex.GXtest.BL.License
{
    /// <summary>
    /// Encapsulates the current operation context.
    /// </summary>
    public class OperationContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OperationContext"/>.
        /// </summary>
        /// <param name="model">The target model of the operation.</param>
        public OperationContext(KBModel model)
            : this(new TeamDevelopmentData(model))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationContext"/>.
        /// </summary>
        /// <param name="teamDevData">Encapsulates information regarding the connection to the teamdev server.</param>
        public OperationContext(TeamDevelopmentData teamDevData)
        {
            // Null is accepted here, in which case KB is null.
            this.TeamDevData = teamDevData;
        }

        /// <summary>
        /// Encapsulates information regarding the connection to the teamdev server.
        /// </summary>
        public TeamDevelopmentData TeamDevData { get; set; }

        /// <summary>
        /// Provides the current Knowledge Base extracted from the <see cref="TeamDevData"/>.
        /// Null if there is no <see cref="TeamDevelopmentData"/> or no Model.
        /// Provided for internal use.
        /// </summary>
        public KnowledgeBase KB
        {
            get
            {
                // This is null when either TeamDevData or its Model is null, and it never throws
                // for those.
                return this.TeamDevData?.Model?.KB;
            }
        }

        /// <summary>
        /// Signature verification
        /// </summary>
        public string Signature { get; set; } = string.Empty;
    }
}
