/*
 * Operation context for a design model. When the team-development client is available and the KB
 * is linked, it first loads those credentials into TeamDevData.
 */
using Evvidex.GXtest.BL.License;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.UI.Framework.Services;
using Artech.Genexus.Common.Helpers;

namespace Evvidex.GXtest.UI.Utils
{
	class UIOperationContext : OperationContext
	{
		internal UIOperationContext(KBModel designModel) : base(designModel)
		{
			if (UIServices.IsTeamDevClientAvailable && KBPropertiesHelper.IsLinkedKB(base.KB))
			{
				UIServices.TeamDevClient.LoadCredentials(base.TeamDevData);
			}
			base.Signature = "SIGNATURE_KEY_PLACEHOLDER";
		}
	}
}
