/*
 * Models one logged step of a test run and its outcome, along with the result kinds and value
 * kinds it uses. Each constructor starts a step as a command whose result is ERROR, with empty
 * strings and line number zero, so a caller must set Result once the step succeeds. ToCustomString
 * renders a finished step as a log line whose shape depends on the command category passed in.
 */
namespace Evvidex.GXtest.Webdriver
{
    public class Step
    {
        public ItemType Type { get; set; }

        /// <summary>
        /// Name of the command or function being invoked
        /// </summary>
        public string Name
        { get; set; }

        /// <summary>
        /// Name of the command or function of userkeyword being invoked, plus string parameters on brackets. This is the way it appears on the Log.
        /// </summary>
        public string NameAndParams
        { get; set; }

        public ResultType Result { get; set; }

        public string Expected { get; set; }

        public string Obtained { get; set; }

        public string Screenshot { get; set; }

        public string Html { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// Duration in milliseconds, as printed by ToCustomString.
        /// </summary>
        public int Elapsed { get; set; }

        /// <summary>
        /// Source line where step is declared
        /// </summary>
        public string SourceLine { get; set; }

        /// <summary>
        /// LineNumber in source file
        /// </summary>
        public int LineNumber { get; set; }

        public Step(string name, string parameters)
        {
            this.Type = ItemType.Command;
            this.Result = ResultType.ERROR;
            this.Name = name;
            // Builds the log form from separate parts, e.g. name "Click" and parameters "btn1"
            // give "Click(btn1)", and empty parameters give "Click()".
            this.NameAndParams = name + "(" + parameters + ")";
            this.Expected = "";
            this.Obtained = "";
            this.Screenshot = "";
            this.Html = "";
            this.Info = "";
            this.SourceLine = "";
            this.LineNumber = 0;
        }

        public Step(string nameAndParameters)
        {
            this.Type = ItemType.Command;
            this.Result = ResultType.ERROR;
            // The bare name is derived from the combined form by Utils.GetCommandName, while the
            // combined text is stored exactly as given.
            this.Name = Utils.GetCommandName(nameAndParameters);
            this.NameAndParams = nameAndParameters;
            this.Expected = "";
            this.Obtained = "";
            this.Screenshot = "";
            this.Html = "";
            this.Info = "";
            this.SourceLine = "";
            this.LineNumber = 0;
        }

        public Step()
        {
            this.Type = ItemType.Command;
            this.Result = ResultType.ERROR;
            this.Name = "";
            this.NameAndParams = "";
            this.Expected = "";
            this.Obtained = "";
            this.Screenshot = "";
            this.Html = "";
            this.Info = "";
            this.SourceLine = "";
            this.LineNumber = 0;
        }

        internal string ToCustomString(Utils.CommandType commandType)
        {
            if (this.Type == ItemType.Command)
            {
                if (commandType == Utils.CommandType.Command || commandType == Utils.CommandType.Verify)
                {
                    // Example: NameAndParams "Click(btn1)", Result OK and Elapsed 120 give
                    // "Click(btn1) OK took 120ms".
                    return $"{this.NameAndParams} {this.Result} took {this.Elapsed}ms";
                }
                else if (commandType == Utils.CommandType.Function)
                {
                    return $"{this.NameAndParams} {this.Result} took {this.Elapsed}ms. Returned {this.Obtained}";
                }
            }
            // Non-command steps, and command categories other than the three handled above,
            // produce an empty string rather than a log line.
            return "";
        }
    }

    public enum ItemType
    {
        Bool,
        Numeric,
        String,
        Command
    }

    public enum ResultType
    {
        OK,
        WARNING,
        ERROR,
        EXCEPTION
    }
}
