// Stand-in for the text storages of the GeneXus SDK (Artech.Common.Properties): how a value is held as text (binary, KMW by name, KMW by guid).
namespace Artech.Common.Properties
{
    public class StringStorage
    {
        public string Data { get; set; }

        public override string ToString() => Data;
    }

    /// <summary>KMW form: object references by name ("Procedure:Module.Name").</summary>
    public class KMString : StringStorage
    {
    }

    /// <summary>KMW form: object references by guid ("Procedure:guid").</summary>
    public class KMGuidString : KMString
    {
    }
}
