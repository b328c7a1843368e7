using static Evvidex.GXtest.BL.Package.Properties;

using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Resolvers;
using Artech.Genexus.Common.Properties;

namespace Evvidex.GXtest.BL.Package
{
    /// <summary>
    /// Resolves default values for the Ignored Coverage property based on object type and generation settings.
    /// </summary>
    public class IgnoredCoverageDefaultResolver : IDefaultResolver
    {
        public bool GetDefaultValue(IPropertyBag properties, out object value)
        {
            value = false;
            KBObject kbObject = ResolverHelper.GetObject(properties);

            if (kbObject.GetPropertyValue<bool>("IsGeneratedObject") || 
                kbObject.GetPropertyValue<bool>(Properties.General.GeneratedObjectPropertyName) ||
                !TRN.GetGenerateObject(kbObject))
            {
                // Generated objects and objects that are not generated are automatically ignored
                value = true;
                return true;
            }

            // Determine default based on object type
            if (kbObject is Procedure)
            {
                // Procedures are not ignored
                value = false;
            }
            else if (kbObject is DataProvider dataProvider)
            {
                // Ignored when its dynamic transaction is used at creation time
                Transaction trn = DPRV.GetDynTrnTransaction(dataProvider)?.GetKBObject(dataProvider.Model) as Transaction;
                value = trn != null && TRN.GetUsedTo(trn) == "idDynTrnExecTime_CREATION";
            }
            else if (kbObject is Transaction transaction && transaction.IsBusinessComponent)
            {
                // Business Component transactions are not ignored
                value = false;
            }

            return true;
        }

        public string[] GetDependencies() => new string[0];
    }
}
