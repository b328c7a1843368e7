/*
 * Holds web test settings: base URL, file upload base path, arguments, a browser and two save
 * modes, one for screenshots and one for HTML. The class is a data contract, so only members
 * marked as data members are written and read. The three enum values are serialized as their names
 * through private string properties, and the six fixed flags are not serialized at all. Each flag
 * has its own setter and getter and records whether the matching setting counts as fixed. Equals
 * compares only the six setting values, so two instances whose fixed flags differ can still be
 * equal.
 */
using System.Runtime.Serialization;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.Common.Results
{
    [DataContract]
    public class WebSettings
    {
        [DataMember(Name = "BaseURL")]
        public string BaseURL { get; set; } = "";

        [DataMember(Name = "FileUploadBasePath")]
        public string FileUploadBasePath { get; set; } = "";

        [DataMember(Name = "Arguments")]
        public string Arguments { get; set; } = "";

        [DataMember(Name = "Browser")]
        private string BrowserString
        {
            get { return System.Enum.GetName(typeof(Browser), Browser); }
            set { Browser = (Browser)System.Enum.Parse(typeof(Browser), value); }
        }

        [DataMember(Name = "ScreenshotMode")]
        private string ScreenshotModeString
        {
            get { return System.Enum.GetName(typeof(CommandsSaveMode), ScreenshotMode); }
            set { ScreenshotMode = (CommandsSaveMode)System.Enum.Parse(typeof(CommandsSaveMode), value); }
        }

        [DataMember(Name = "HtmlMode")]
        private string HtmlModeString
        {
            get { return System.Enum.GetName(typeof(CommandsSaveMode), HtmlMode); }
            set { HtmlMode = (CommandsSaveMode)System.Enum.Parse(typeof(CommandsSaveMode), value); }
        }

        /// <summary>
        /// The fixed flags default to false and carry no data member attribute, so a deserialized
        /// instance starts with no setting fixed.
        /// </summary>
        private bool fixedBrowser;
        private bool fixedBaseURL;
        private bool fixedFileUploadBasePath;
        private bool fixedScreenshotMode;
        private bool fixedHtmlMode;
        private bool fixedArguments;
        public Browser Browser { get; set; }
        public CommandsSaveMode ScreenshotMode { get; set; }
        public CommandsSaveMode HtmlMode { get; set; }

        public void SetScreenshotModeAsFixed(bool value)
        {
            fixedScreenshotMode = value;
        }

        public bool IsScreenshotModeFixed()
        {
            return fixedScreenshotMode;
        }

        public void SetHtmlModeAsFixed(bool value)
        {
            fixedHtmlMode = value;
        }

        public bool IsHtmlModeFixed()
        {
            return fixedHtmlMode;
        }

        public void SetBrowserAsFixed(bool value)
        {
            fixedBrowser = value;
        }

        public bool IsBrowserFixed()
        {
            return fixedBrowser;
        }

        public void SetBaseURLAsFixed(bool value)
        {
            fixedBaseURL = value;
        }

        public bool IsBaseURLFixed()
        {
            return fixedBaseURL;
        }

        public void SetFileUploadBasePathAsFixed(bool value)
        {
            fixedFileUploadBasePath = value;
        }

        public bool IsFileUploadBasePathFixed()
        {
            return fixedFileUploadBasePath;
        }

        public void SetArgumentsAsFixed(bool value)
        {
            fixedArguments = value;
        }

        public bool IsArgumentsFixed()
        {
            return fixedArguments;
        }

        public override bool Equals(object obj)
        {
            try
            {
                // Because the exact runtime types must match, an instance of a subclass is never
                // equal to a plain WebSettings.
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                WebSettings otherOverrideSettings = (WebSettings)obj;

                // The string members are compared by value with ordinal ==, so BaseURL values that
                // differ only in letter case make the settings unequal.
                return Arguments == otherOverrideSettings.Arguments
                    && BaseURL == otherOverrideSettings.BaseURL
                    && Browser == otherOverrideSettings.Browser
                    && FileUploadBasePath == otherOverrideSettings.FileUploadBasePath
                    && ScreenshotMode == otherOverrideSettings.ScreenshotMode
                    && HtmlMode == otherOverrideSettings.HtmlMode;
            }
            catch
            {
                return false;
            }
        }
    }
}
