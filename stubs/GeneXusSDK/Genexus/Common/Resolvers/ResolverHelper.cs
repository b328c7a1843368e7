// Stand-in for the resolver helper of the GeneXus SDK (Artech.Genexus.Common.Resolvers): the object a resolver's bag belongs to.
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;

namespace Artech.Genexus.Common.Resolvers
{
    public static class ResolverHelper
    {
        public static KBObject GetObject(IPropertyBag properties)
        {
            return (properties as PropertyManager)?.Owner as KBObject ?? properties as KBObject;
        }
    }
}
