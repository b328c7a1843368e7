/*
 * Three property resolvers decide, from a property bag, whether something applies and what a
 * default value is. The two apply resolvers get the owning object through ResolverHelper.GetObject
 * and read one boolean property from it. The default resolver passes the bag straight to
 * TestObjectsHelper.IsATest. Each resolver reports through GetDependencies the property names its
 * answer depends on.
 */
using Artech.Common.Framework.IO;
using Artech.Common.Framework.Resources;
using Artech.Architecture.BL.Framework.Services;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common;
using Artech.Common.Framework.Diagnostics;
using Artech.Common.Helpers;
using Artech.Common.Collections;
using Evvidex.GXtest.Common;
using System.ComponentModel.Design;
using Artech.Genexus.Common.Helpers;
using Artech.Genexus.Common.Parts.SDT;
using Artech.Common.Framework.Environments;
using Artech.Udm.Framework;
using Artech.Common.Framework.Commands;
using Artech.Genexus.Common.Parts;
using Artech.Architecture.Common.Objects.Conditions;
using Artech.Architecture.Common.Constraints;
using Artech.Genexus.Common.Resolvers;
using Artech.Architecture.BL.Framework;
using Artech.Architecture.Language.Services;
using Artech.Genexus.Common.Services;
using Artech.Architecture.Common;
using Artech.Architecture.Common.Collections;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;

namespace Evvidex.GXtest.BL.Package
{
    /// <summary>
    /// Represents the backend of the target apply resolver. 
    /// </summary>
    public class SDTargetApplyResolver : IApplyResolver
    {
        public string[] GetDependencies()
        {
            // The array is empty, so this resolver declares no properties it depends on.
            return new string[]
            {
                 
            };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            // The object's UI test property, read as a bool, is the whole answer: false makes the
            // resolver not applicable.
            return ResolverHelper.GetObject(properties).GetPropertyValue<bool>(TestObjectsHelper.UITestSDProperty);
        }
    }

    /// <summary>
    /// Represents the backend of the default value resolver 
    /// </summary>
    public class TestDefaultResolver : IDefaultResolver
    {
        public bool GetDefaultValue(IPropertyBag properties, out object value)
        {
            // The default is whatever IsATest returns for the bag, boxed into value.
            value = TestObjectsHelper.IsATest(properties);
            // Returning true reports that a default was produced, for every input.
            return true;
        }

        public string[] GetDependencies()
        {
            // The default depends on every name in TestObjectsHelper.TestProperties rather than on
            // a single property.
            return TestObjectsHelper.TestProperties;
        }
    }

    /// <summary>
    /// Represents the backend of the apply resolver that determines whether or not 
    /// a property is enabled
    /// </summary>
    public class TestEnabledApplyResolver : IApplyResolver
    {

        public string[] GetDependencies()
        {
            // The only dependency is the same Test property that IsApplicable reads.
            return new string[] { TestObjectsHelper.TestProperty };
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            // The resolver is applicable exactly when the object's Test property is true.
            return ResolverHelper.GetObject(properties).GetPropertyValue<bool>(TestObjectsHelper.TestProperty);
        }
    }
}
