/*
 * Maps a KB object to the license layer it needs and checks that dependency with the license
 * manager. Web UI test objects need the premium layer, unit test objects need the basic layer, and
 * other objects yield nothing. The dependency Id holds the layer GUID as a string, which
 * CheckLicenseDependency parses back with LicenseLayer.FromString.
 */
using System.Collections.Generic;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Artech.Architecture.Common.Packages;
using Artech.Common.Properties;
using Evvidex.GXtest.BL.License;

namespace Evvidex.GXtest.BL.Utils
{
	internal static class DependencyAnalyzer
	{
		/// <summary>
		/// Yields at most one dependency. Premium is tested first, so a web UI test never also gets
		/// a basic entry.
		/// </summary>
		internal static IEnumerable<KBObjectDependency> GetDependencies(KBObject kbObject)
		{
			if (HasPremiumLayerDependency(kbObject))
			{
				yield return CreatePremiumLayerDependency(kbObject);
			}
			else if (HasBasicLayerDependency(kbObject))
			{
				yield return CreateBasicLayerDependency(kbObject);
			}
		}

		private static bool HasBasicLayerDependency(KBObject kbObject)
		{
			// Also true for web UI tests, but GetDependencies reaches this check only when the
			// premium check is false.
			return HasPremiumLayerDependency(kbObject) || kbObject.GetPropertyValue<bool>(Package.TestObjectsHelper.UnitTestProperty);
		}

		private static bool HasPremiumLayerDependency(KBObject kbObject)
		{
			return kbObject.GetPropertyValue<bool>(Package.TestObjectsHelper.UITestWebProperty);
		}

		private static KBObjectDependency CreateBasicLayerDependency(KBObject kbObject)
		{
			return CreateLicenseDependency(kbObject, LicenseLayer.BasicLayerId);
		}

		private static KBObjectDependency CreatePremiumLayerDependency(KBObject kbObject)
		{
			return CreateLicenseDependency(kbObject, LicenseLayer.PremiumLayerId);
		}

		/// <summary>
		/// The dependency holds the NotBefore type name, the layer GUID as its id, and the object's
		/// type description under "Name".
		/// </summary>
		private static KBObjectDependency CreateLicenseDependency(KBObject kbObject, System.Guid dependencyType)
		{
			KBObjectDescriptor kbDescriptor = kbObject.TypeDescriptor;

			return new KBObjectDependency(
				Artech.Architecture.Common.CommonLayer.DependencyType.NotBefore.ToString(),
				dependencyType.ToString(),
				new KeyValuePair<string, string>("Name", kbDescriptor.Description)
			);
		}

		internal static bool CheckLicenseDependency(KBModel model, KBObjectDependency dependency, out string message)
		{
			System.Guid licenseDependencyType = LicenseLayer.FromString(dependency.Id);
			LicenseCheckResult licenseCheck = LicenseManager.CheckLicense(new OperationContext(model), licenseDependencyType);
			// The message is assigned whether the check passes or fails.
			message = licenseCheck.Message;
			return licenseCheck.OK;
		}
	}
}
