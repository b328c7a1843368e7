/*
 * Decides whether test-related properties apply to a property bag by checking that the bag's owner
 * is a KBModel of one model type. Two shared instances cover design and prototype models.
 */
using System;
using Artech.Common.Properties;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.Package
{
    public class TestPropertiesApplyResolver : IApplyResolver
    {
        public static TestPropertiesApplyResolver Design { get; } = new TestPropertiesApplyResolver(ModelType.Design);
        public static TestPropertiesApplyResolver Prototype { get; } = new TestPropertiesApplyResolver(ModelType.Prototype);

        private readonly ModelType modelType;

        private TestPropertiesApplyResolver(ModelType modelType)
        {
            this.modelType = modelType;
        }

        public bool IsApplicable(IPropertyBag properties)
        {
            // The bag must be a PropertyManager or the cast throws; an owner that is not a KBModel
            // gives false.
            KBModel model = ((PropertyManager)properties).Owner as KBModel;
            return model != null && (model.Type == modelType);
        }

        public string[] GetDependencies()
        {
            return new string[0];
        }
    }
}
