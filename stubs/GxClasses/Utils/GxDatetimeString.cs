// Stand-in for GeneXus.Utils.GxDatetimeString of the GeneXus .NET runtime (datetime as xs:dateTime text for SDT XML).
using System;
using System.Globalization;

namespace GeneXus.Utils
{
    public class GxDatetimeString
    {
        public GxDatetimeString(DateTime value)
        {
            this.value = value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public string value;
    }
}
