// Stand-in for GeneXus.Utils.JSONHelper of the GeneXus .NET runtime (JSON of data contracts); hands on to Newtonsoft.Json.
using System;
using System.Text;
using Newtonsoft.Json;

namespace GeneXus.Utils
{
    /// <summary>
    /// JSON (de)serialization honouring [DataContract]/[DataMember] (private members included) and plain public
    /// members elsewhere (Newtonsoft.Json). The Encoding parameters name the text's encoding: here the text is
    /// already a .NET string. Known types need no declaring: each object is written with its own members
    /// (a DBNull value is written as null).
    /// </summary>
    public static class JSONHelper
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string Serialize(object obj, Encoding encoding, Type[] knownTypes)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(string json, Encoding encoding)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T Deserialize<T>(string json, Encoding encoding, Type[] knownTypes)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
