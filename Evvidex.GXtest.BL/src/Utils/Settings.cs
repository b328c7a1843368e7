/*
 * Holds web test settings serialized as a data contract. Browser, ScreenshotMode and HtmlMode are
 * written as enum member names through private string properties. BaseURL and FileUploadBasePath
 * are written directly. Each setting also has a fixed flag with a setter and a getter, and the
 * flags are not data members, so they are not serialized. ToWebSettings copies the values into a
 * WebSettings object.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Results;
using System;
using System.Runtime.Serialization;

namespace Evvidex.GXtest.BL.Utils
{
    [DataContract]
    public class Settings
    {
        private bool fixedBrowser = false;
        private bool fixedBaseURL = false;
        private bool fixedFileUploadBasePath = false;
        private bool fixedScreenshotMode = false;
        private bool fixedHtmlMode = false;
        public Browser Browser { get; set; }
        /// <summary>
        /// Serializing writes the enum member name. Deserializing parses the name case-sensitively
        /// and throws on a null or unknown name; the same rule holds for the other two string
        /// properties.
        /// </summary>
        [DataMember(Name = "Browser")]
        private string BrowserString
        {
            get { return Enum.GetName(typeof(Browser), Browser); }
            set { Browser = (Browser)Enum.Parse(typeof(Browser), value); }
        }
        [DataMember(Name = "BaseURL")]
        public string BaseURL { get; set; }
        [DataMember(Name = "FileUploadBasePath")]
        public string FileUploadBasePath { get; set; }
        public CommandsSaveMode ScreenshotMode { get; set; }
        [DataMember(Name = "ScreenshotMode")]
        private string ScreenshotModeString
        {
            get { return Enum.GetName(typeof(CommandsSaveMode), ScreenshotMode); }
            set { ScreenshotMode = (CommandsSaveMode)Enum.Parse(typeof(CommandsSaveMode), value); }
        }
        public CommandsSaveMode HtmlMode { get; set; }
        [DataMember(Name = "HtmlMode")]
        private string HtmlModeString
        {
            get { return Enum.GetName(typeof(CommandsSaveMode), HtmlMode); }
            set { HtmlMode = (CommandsSaveMode)Enum.Parse(typeof(CommandsSaveMode), value); }
        }

        public void SetScreenshotModeAsFixed(bool value) { this.fixedScreenshotMode = value; }
        public bool IsScreenshotModeFixed() { return fixedScreenshotMode; }
        public void SetHtmlModeAsFixed(bool value) { this.fixedHtmlMode = value; }
        public bool IsHtmlModeFixed() { return fixedHtmlMode; }
        public void SetBrowserAsFixed(bool value) { this.fixedBrowser = value; }
        public bool IsBrowserFixed() { return fixedBrowser; }
        public void SetBaseURLAsFixed(bool value) { this.fixedBaseURL = value; }
        public bool IsBaseURLFixed() { return fixedBaseURL; }
        public void SetFileUploadBasePathAsFixed(bool value) { this.fixedFileUploadBasePath = value; }
        public bool IsFileUploadBasePathFixed() { return fixedFileUploadBasePath; }

        /// <summary>
        /// Copies every serialized value and leaves Arguments as an empty string. The fixed flags
        /// are not carried over.
        /// </summary>
        internal WebSettings ToWebSettings()
        {
            return new WebSettings()
            {
                BaseURL = this.BaseURL,
                Browser = this.Browser,
                FileUploadBasePath = this.FileUploadBasePath,
                HtmlMode = this.HtmlMode,
                ScreenshotMode = this.ScreenshotMode,
                Arguments = ""
            };
        }
    }
}
