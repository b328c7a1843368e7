// Stand-in for the KMW property reader of the GeneXus SDK: reads <Properties><Property><Name/><Value/></Property></Properties> into an object.
using System.Xml;
using Artech.Common.Diagnostics;
using Artech.Common.Properties;

namespace Artech.Architecture.BL.Framework.Packages
{
    public static class KmwProperties
    {
        public static void Read(PropertiesObject target, string xml, OutputMessages output)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            foreach (XmlElement property in doc.SelectNodes("//Property"))
            {
                string name = property.SelectSingleNode("Name")?.InnerText;
                string value = property.SelectSingleNode("Value")?.InnerText;
                if (string.IsNullOrEmpty(name))
                {
                    output?.Add(new OutputError("A KMW property has no name."));
                    continue;
                }
                target.SetPropertyValue(name, target.ConvertPropertyValueFromString<KMString>(name, value));
            }
        }
    }
}
