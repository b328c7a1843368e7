/*
 * Holds the unit and UI test name lists for a runner execution, built from given lists or read
 * from a JSON file. LoadFromFile reads the file's text, deserializes it, replaces any null test
 * list with an empty one, and marks the result as loaded from a file. If the content is empty, it
 * returns a default instance with empty lists and the flag left false. ToString turns the object
 * back into JSON through JSONHelper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;

using Evvidex.GXtest.Common.Utils;

using GeneXus.Utils;

namespace Evvidex.GXtest.BL.Utils
{
    public class RunnerExecData
    {
        public Unit Unit { get; set; }
        public UI UI { get; set; }

        private bool FromFile { get; set; }

        public RunnerExecData(List<string> unitTests, List<string> uiTests)
        {
            this.Unit = new Unit { Tests = unitTests };
            this.UI = new UI { Tests = uiTests ,Settings = new Settings()};
          
        }
        public RunnerExecData()
        {
            this.Unit = new Unit { Tests = new List<string>() };
            this.UI = new UI { Settings = new Settings(),Tests=new List<string>()};
        }
        public override string ToString()
        {
            return JSONHelper.Serialize(this);
        }
        internal void SetFromFile(bool value)
        {
            this.FromFile = value;
        }

        internal bool GetFromFile()
        {
            return this.FromFile;
        }
        public static RunnerExecData LoadFromFile(string executionDataFileName)
        {
            RunnerExecData ret = new RunnerExecData();

            string content = FileReaderUtils.GetContentFromFile(executionDataFileName);
            if (string.IsNullOrEmpty(content))
            {
                return ret;
            }
            // The text is turned into UTF-16 bytes because the serializer reads from a stream
            // rather than a string.
            using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(content)))
            {
                var serializer = new DataContractJsonSerializer(typeof(RunnerExecData));

                ret = (RunnerExecData)serializer.ReadObject(stream);
                // Deserialization does not run the constructors, so a test list missing from the
                // JSON stays null and is replaced here.
                if (ret.UI.Tests == null)
                {
                    ret.UI.Tests = new List<string>();
                }
                if (ret.Unit.Tests == null)
                {
                    ret.Unit.Tests = new List<string>();
                }
            }

            ret.SetFromFile(true);

            return ret;

        }
        public override bool Equals(object obj)
        {
            try
            {
             
                if (obj == null || this.GetType() != obj.GetType())
                {
                    return false;
                }
                var other = (RunnerExecData) obj;
                // Equality depends on UI and Unit; any exception thrown while comparing them gives
                // false.
                return this.UI.Equals(other.UI) && this.Unit.Equals(other.Unit);
            }
            catch
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

    }
}
