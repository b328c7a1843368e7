/*
 * Represents one executed command step: elapsed time, detail text, optional screenshot and HTML
 * captures, and expected and obtained values. Instances come empty from XmlSerializer, from a
 * GenericStep through the converter, or are filled directly by the device output readers. Equality
 * and hashing build on Step, and ToString renders a multi-line summary.
 */
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;

namespace Evvidex.GXtest.Common.Results
{
    [Serializable]
    public class Command : Step
    {
        /// <summary>
        /// Milliseconds, as both output readers and ToString treat it.
        /// </summary>
        public int Time { get; set; }
        public string Detail { get; set; }
        public string Screenshot { get; set; }
        public string Html { get; set; }
        public string Expected { get; set; }
        public string Obtained { get; set; }        

        /// <summary>
        /// True for any non-empty value, so the empty default counts as no screenshot.
        /// </summary>
        public bool HasScreenshot
        {
            get
            {
                return !String.IsNullOrEmpty(this.Screenshot);
            }
        }

        public bool HasHtml
        {
            get
            {
                return !String.IsNullOrEmpty(this.Html);
            }
        }

        /// <summary>
        /// Strings start empty so HasScreenshot and HasHtml read false; Name and NameAndParams stay
        /// null.
        /// </summary>
        public Command()
        {
            Detail = String.Empty;
            Screenshot = String.Empty;
            Html = String.Empty;
            SourceLine = String.Empty;
            Expected = String.Empty;
            Obtained = String.Empty;
        }

        public Command(GenericStep generic)
        {
            this.Detail = generic.Info;
            this.Screenshot = generic.Screenshot;
            this.Html = generic.Html;
            this.SourceLine = generic.SourceLine;
            this.Expected = generic.Expected;
            this.Obtained = generic.Obtained;
            // A missing line number is stored as 0; GenericStep's Info becomes Detail and Elapsed
            // becomes Time.
            this.LineNumber = generic.LineNumber ?? 0;
            this.Time = generic.Elapsed;
            this.Name = generic.Name;
            this.NameAndParams = generic.NameAndParams;
            this.Result = generic.Result;            
        }

        /// <summary>
        /// Equal when the runtime types, the Step fields and Time, Detail, Screenshot and Html all
        /// match.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Command other = (Command)obj;
            // base.Equals runs Step.Equals and then Item.Equals, each repeating the type check.
            return base.Equals(obj) && 
                this.Time == other.Time && 
                this.Detail == other.Detail && 
                this.Screenshot == other.Screenshot &&
                this.Html == other.Html;
        }

        public override string ToString()
        {
            // Detail is printed only for SUCCESS; the screenshot, HTML and obtained lines are
            // printed even when empty.
            return "-> " + Messages.Command + ": " + NameAndParams + Environment.NewLine + 
                String.Format("{0}: {1}", Messages.Result, Result) + Environment.NewLine +
                String.Format("{0}: {1}ms", Messages.ElapsedTime, Time) + Environment.NewLine + 
                (Result == ResultType.SUCCESS ? 
                            Messages.Info + ": " + Detail + Environment.NewLine : 
                            string.Empty) +
                Messages.Screenshot + ": " + Screenshot + Environment.NewLine +
                Messages.Html + ": " + Html + Environment.NewLine +
                Messages.Obtained + ": " + Obtained + Environment.NewLine;
        }

        /// <summary>
        /// Multiply-and-add over the Step hash and the command's own fields, Obtained included.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = 1540329262;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + Time.GetHashCode();            
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Detail);            
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Screenshot);            
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Html);
            hashCode = hashCode * -1521134295 + Obtained.GetHashCode();
            return hashCode;
        }
    }
}
