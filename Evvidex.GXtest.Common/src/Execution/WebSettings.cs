/*
 * Carries the settings for web test runs: browser, base URL, upload path, arguments, screenshot
 * and HTML capture modes, log level and two boolean options. Each enum is serialized by name
 * through a private string property that bears the DataMember name, while the enum property itself
 * stays out of the contract. The *IsFixed flags are serialized neither as XML nor as a data
 * contract, and Equals compares only part of the settings.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Evvidex.GXtest.Common.Misc;

namespace Evvidex.GXtest.Common.Execution
{
    [Serializable, DataContract]
    public class WebSettings
    {
        public Enums.Browser Browser { get; set; } = Enums.Browser.Unknown;

        /// <summary>
        /// The getter yields null when Browser holds a value the enum does not define. The setter
        /// throws on null and on a name that is not a Browser member.
        /// </summary>
        [DataMember(Name = "Browser")]
        private string BrowserString
        {
            get
            {
                return Enum.GetName(typeof(Enums.Browser), Browser);
            }
            set
            {
                Browser = (Enums.Browser)Enum.Parse(typeof(Enums.Browser), value);
            }
        }

        [DataMember]
        public string BaseURL { get; set; } = string.Empty;

        [DataMember]
        public string FileUploadBasePath { get; set; } = string.Empty;

        [DataMember]
        public string Arguments { get; set; } = string.Empty;

        [DataMember]
        public bool VerifyStopsExecution { get; set; }

        [DataMember]
        public bool FullPageScreenshot { get; set; }

        /// <summary>
        /// Defaults to the enum's zero value, because unlike Browser and LogLevel it has no
        /// initializer; HtmlMode below behaves the same way.
        /// </summary>
        public Enums.CommandsSaveMode ScreenshotMode { get; set; }

        [DataMember(Name = "ScreenshotMode")]
        private string ScreenshotModeString
        {
            get
            {
                return Enum.GetName(typeof(Enums.CommandsSaveMode), ScreenshotMode);
            }
            set
            {
                ScreenshotMode = (Enums.CommandsSaveMode)Enum.Parse(typeof(Enums.CommandsSaveMode), value);
            }
        }

        public Enums.CommandsSaveMode HtmlMode { get; set; }

        [DataMember(Name = "HtmlMode")]
        private string HtmlModeString
        {
            get
            {
                return Enum.GetName(typeof(Enums.CommandsSaveMode), HtmlMode);
            }
            set
            {
                HtmlMode = (Enums.CommandsSaveMode)Enum.Parse(typeof(Enums.CommandsSaveMode), value);
            }
        }

        public Enums.WebLogLevel LogLevel { get; set; } = Enums.WebLogLevel.Off;

        [DataMember(Name = "LogLevel")]
        private string LogLevelString
        {
            get
            {
                return Enum.GetName(typeof(Enums.WebLogLevel), LogLevel);
            }
            set
            {
                LogLevel = (Enums.WebLogLevel)Enum.Parse(typeof(Enums.WebLogLevel), value);
            }
        }

        /// <summary>
        /// These flags live only in memory: [XmlIgnore] hides them from XmlSerializer, and the lack
        /// of DataMember hides them from the data contract.
        /// </summary>
        [XmlIgnore]

        public bool BrowserIsFixed { get; set; }

        [XmlIgnore]

        public bool BaseURLIsFixed { get; set; }

        [XmlIgnore]

        public bool FileUploadBasePathIsFixed { get; set; }

        [XmlIgnore]

        public bool ScreenshotModeIsFixed { get; set; }

        [XmlIgnore]

        public bool HtmlModeIsFixed { get; set; }

        [XmlIgnore]

        public bool ArgumentsIsFixed { get; set; }

        [XmlIgnore]

        public bool VerifyStopsExecutionIsFixed { get; set; }

        [XmlIgnore]

        public bool FullPageScreenshotIsFixed { get; set; }

        [XmlIgnore]

        public bool LogLevelIsFixed { get; set; }

        public WebSettings()
        {
        }

        /// <summary>
        /// Two settings are equal when their runtime types match exactly and Arguments, BaseURL,
        /// Browser, FileUploadBasePath, ScreenshotMode and HtmlMode are equal. LogLevel,
        /// VerifyStopsExecution, FullPageScreenshot and every *IsFixed flag are ignored, so
        /// settings that differ only there compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                else
                {
                    WebSettings other = (WebSettings)obj;
                    return (Arguments == other.Arguments) &&
                           (BaseURL == other.BaseURL) &&
                           (Browser == other.Browser) &&
                           (FileUploadBasePath == other.FileUploadBasePath) &&
                           (ScreenshotMode == other.ScreenshotMode) &&
                           (HtmlMode == other.HtmlMode);
                }
            }
            catch
            {
                // Any exception raised during the comparison is reported as inequality instead of
                // being propagated.
                return false;
            }
        }
    }
}
