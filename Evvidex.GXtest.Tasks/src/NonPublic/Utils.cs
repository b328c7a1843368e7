/*
 * Loads a CommandsCollector from a JSON file. A missing file is first created empty, and empty
 * content returns a new, empty collector. Otherwise the text is re-encoded as UTF-16 bytes and
 * deserialized with DataContractJsonSerializer, which accepts that encoding.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Evvidex.GXtest.Tasks.NonPublic
{
    public static class Utils
    {
        internal static CommandsCollector ReadFromFile(string file)
        {
            if (!File.Exists(file))
            {
                // Creating the file here lets a later write to the same path, as ReportCommands
                // does, find it in place; the handle is closed at once so the read below can open
                // it.
                File.Create(file).Close();
            }

            string json = File.ReadAllText(file);
            if (string.IsNullOrEmpty(json))
            {
                return new CommandsCollector();
            }
            using (MemoryStream stream = new MemoryStream(Encoding.Unicode.GetBytes(json)))
            {
                DataContractJsonSerializer ser = new DataContractJsonSerializer(typeof(CommandsCollector));
                return (CommandsCollector)ser.ReadObject(stream);
            }
        }
    }
}
