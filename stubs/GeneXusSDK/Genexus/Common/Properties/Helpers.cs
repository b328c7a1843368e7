// Stand-in for the object property helpers of the GeneXus SDK (Artech.Genexus.Common.Properties): FILE, TRN, DPRV, ATT.
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Types;

namespace Artech.Genexus.Common.Properties
{
    /// <summary>Transaction properties.</summary>
    public static class TRN
    {
        /// <summary>Whether the object is generated (property GenerateObject; true when the object has none).</summary>
        public static bool GetGenerateObject(KBObject obj) => !(obj.GetPropertyValue("GenerateObject") is bool generate) || generate;

        /// <summary>What a dynamic transaction is used for (property UsedTo, e.g. "idDynTrnExecTime_CREATION").</summary>
        public static string GetUsedTo(Transaction transaction) => transaction.GetPropertyValueString("UsedTo") ?? string.Empty;
    }

    /// <summary>Data provider properties.</summary>
    public static class DPRV
    {
        /// <summary>The dynamic transaction the data provider feeds (property DynTrnTransaction).</summary>
        public static KBObjectReference GetDynTrnTransaction(DataProvider dataProvider) => dataProvider.GetPropertyValue<KBObjectReference>("DynTrnTransaction");
    }

    /// <summary>Attribute and variable type helpers.</summary>
    public static class ATT
    {
        public static void SetDataType(TypedElement element, AttCustomType customType) => DataType.SetCustomType(element, customType);
    }

    /// <summary>File object properties: whether and where each generator extracts the file.</summary>
    public static class FILE
    {
        public static bool GetExtractForNetGenerator(WikiFileKBObject file) => file.GetPropertyValue<bool>("ExtractForNet");
        public static void SetExtractForNetGenerator(WikiFileKBObject file, bool value) => file.SetPropertyValue("ExtractForNet", value);
        public static bool GetExtractForNetCoreGenerator(WikiFileKBObject file) => file.GetPropertyValue<bool>("ExtractForNetCore");
        public static void SetExtractForNetCoreGenerator(WikiFileKBObject file, bool value) => file.SetPropertyValue("ExtractForNetCore", value);
        public static bool GetExtractForJavaGenerator(WikiFileKBObject file) => file.GetPropertyValue<bool>("ExtractForJava");
        public static void SetExtractForJavaGenerator(WikiFileKBObject file, bool value) => file.SetPropertyValue("ExtractForJava", value);

        public static DirectoryType GetNetGeneratorExtractionDirectory(WikiFileKBObject file) => file.GetPropertyValue<DirectoryType>("NetExtractionDirectory") ?? new DirectoryType(".");
        public static void SetNetGeneratorExtractionDirectory(WikiFileKBObject file, DirectoryType value) => file.SetPropertyValue("NetExtractionDirectory", value);
        public static DirectoryType GetNetCoreGeneratorExtractionDirectory(WikiFileKBObject file) => file.GetPropertyValue<DirectoryType>("NetCoreExtractionDirectory") ?? new DirectoryType(".");
        public static void SetNetCoreGeneratorExtractionDirectory(WikiFileKBObject file, DirectoryType value) => file.SetPropertyValue("NetCoreExtractionDirectory", value);
        public static DirectoryType GetJavaGeneratorExtractionDirectory(WikiFileKBObject file) => file.GetPropertyValue<DirectoryType>("JavaExtractionDirectory") ?? new DirectoryType(".");
        public static void SetJavaGeneratorExtractionDirectory(WikiFileKBObject file, DirectoryType value) => file.SetPropertyValue("JavaExtractionDirectory", value);

        /// <summary>The name the file is extracted under: its content's file name, else the object's name.</summary>
        public static string GetExternalFileName(WikiFileKBObject file) => string.IsNullOrEmpty(file.BlobPart?.FileName) ? file.Name : file.BlobPart.FileName;
    }
}
