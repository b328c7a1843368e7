/*
 * A mutable record that holds a type, a result, several text fields, an elapsed count and a source
 * line with its line number.
 */
using System;

namespace EldeRen.UITest
{
	public class Item
    {
		public ItemType Type { get; set; }
		public string Name { get; set; }
        public string NameAndParams { get; set; }
		public ResultType Result { get; set; }
		public string ExpScr { get; set; }
		public string ObtHtm { get; set; }
		public string Info { get; set; }
		public int Elapsed { get; set; }
        public string SourceLine { get; set; }
        public int LineNumber { get; set; }

        /// <summary>
        /// Every string property starts as an empty string rather than null, so callers can use it
        /// without a null check; Type, Result and Elapsed keep their default values.
        /// </summary>
        public Item()
        {
            Name = "";
			NameAndParams = "";
			ExpScr = "";
			ObtHtm = "";
			Info = "";
            SourceLine = "";
            LineNumber = 0;
		}
	}
}
