/*
 * Holds a base URL that is serialized as a data member, plus a flag that is left out of XML and
 * data-contract serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Evvidex.GXtest.Common.Misc;

namespace Evvidex.GXtest.Common.Execution
{
    [Serializable, DataContract]
    public class RestSettings
    {
        [XmlIgnore]

        public bool BaseURLIsFixed { get; set; }

        [DataMember]
        public string BaseURL { get; set; }

        public RestSettings()
        {
        }
    }
}
