namespace Evvidex.GXtest.Webdriver.Dotnet
{
    /// <summary>
    /// This is a utility class to handle the results.
    /// </summary>
    public class Item
    {
        public ItemType Type { get; set; }          // It could be a SECTION or a COMMAND

        public string Name { get; set; }            // Command Name an without parameters (used for section names)

        public string NameAndParams { get; set; }   // Command name with parameters

        public ResultType Result { get; set; }      // Command result (PASS, FAIL, INFO o WARN)

        public string Expected { get; set; }        // Command excepted result

        public string Obtained { get; set; }        // Command obtained result

        public string Screenshot { get; set; }      // Store if needed the Screeshot path if any error

        public string Html { get; set; }            // Store Fail company with html

        public string Info { get; set; }            // Aditional information

        public int Elapsed { get; set; }            // Elapsed time

        public string SourceLine { get; set; }      //Command line from source file 

        public int LineNumber { get; set; }         //Line number from source file 


        /// <summary>
        /// Text fields start as empty strings rather than null; Result and Elapsed keep their type
        /// defaults.
        /// </summary>
        public Item(string name, string parameters)
        {
            Type = ItemType.Command;
            Name = name;
            // For example, name "Click" with parameters "btn" gives "Click(btn)"; empty parameters
            // give "Click()".
            NameAndParams = name + "(" + parameters + ")";
            Expected = "";
            Obtained = "";
            Screenshot = "";
            Html = "";
            Info = "";
            SourceLine = "";
            LineNumber = 0;
        }

        /// <summary>
        /// Name is derived from the full text, while NameAndParams keeps it unchanged.
        /// </summary>
        public Item(string nameAndParameters)
        {
            Type = ItemType.Command;
            Name = Utils.GetCommandName(nameAndParameters);
            NameAndParams = nameAndParameters;
            Expected = "";
            Obtained = "";
            Screenshot = "";
            Html = "";
            Info = "";
            SourceLine = "";
            LineNumber = 0;
        }

        /// <summary>
        /// Empty item with every text field set to "", typically filled in afterwards through the
        /// setters.
        /// </summary>
        public Item()
		{
            Type = ItemType.Command;
            Name = "";
            NameAndParams = "";
            Expected = "";
            Obtained = "";
            Screenshot = "";
            Html = "";
            Info = "";
            SourceLine = "";
            LineNumber = 0;
        }
    }
}
