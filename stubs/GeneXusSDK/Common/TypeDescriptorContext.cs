// Stand-in for the type-descriptor context of the GeneXus SDK (Artech.Common): hands converters the instance being read or written.
using System;
using System.ComponentModel;

namespace Artech.Common
{
    public class TypeDescriptorContext : ITypeDescriptorContext
    {
        public TypeDescriptorContext(object container, object instance)
        {
            Container = container as IContainer;
            Instance = instance;
        }

        public IContainer Container { get; }
        public object Instance { get; }
        public PropertyDescriptor PropertyDescriptor => null;

        public object GetService(Type serviceType) => null;
        public void OnComponentChanged() { }
        public bool OnComponentChanging() => true;
    }
}
