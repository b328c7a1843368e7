// Stand-in for the data type enumeration of the GeneXus SDK (Artech.Genexus.Common).
namespace Artech.Genexus.Common
{
    /// <summary>
    /// GeneXus data types. Names that mean one type share a value (Boolean/BOOLEAN, DATETIME/DATE_TIME,
    /// BITMAP/IMAGE/MULTIMEDIA_IMAGE, AUDIO/MULTIMEDIA_AUDIO, VIDEO/MULTIMEDIA_VIDEO, BINARYFILE/MULTIMEDIA_FILE,
    /// GX_SDT/SDT/GX_SDT_TYPE/SDT_TYPE, SDT_COLLECTION/SDT_COLLECTION_TYPE, GX_BUSCOMP/BUSCOMP_TYPE, GX_USRDEFTYP/UDT,
    /// INT/INT32); the others differ, as switches list them side by side (NUMERIC, INT, DECIMAL; BOOLEAN, BITVAL;
    /// BINARY, BINARYFILE, BLOB; GX_SDT, GX_COLLECTION).
    /// </summary>
    public enum eDBType
    {
        NUMERIC = 0,
        CHARACTER = 1,
        DATE = 2,
        DATETIME = 3,
        DATE_TIME = DATETIME,
        VARCHAR = 4,
        LONGVARCHAR = 5,
        Boolean = 6,
        BOOLEAN = Boolean,
        BITVAL = 7,
        INT = 8,
        INT32 = INT,
        DECIMAL = 9,
        NUMERIC_PK = 10,
        BLOB = 11,
        BINARY = 12,
        BINARYFILE = 13,
        MULTIMEDIA_FILE = BINARYFILE,
        BITMAP = 14,
        IMAGE = BITMAP,
        MULTIMEDIA_IMAGE = BITMAP,
        AUDIO = 15,
        MULTIMEDIA_AUDIO = AUDIO,
        VIDEO = 16,
        MULTIMEDIA_VIDEO = VIDEO,
        GUID = 17,
        GEOPOINT = 18,
        GEOLINE = 19,
        GEOGRAPHY = 20,
        GX_SDT = 21,
        SDT = GX_SDT,
        GX_SDT_TYPE = GX_SDT,
        SDT_TYPE = GX_SDT,
        GX_SDT_LEVEL = 22,
        GX_COLLECTION = 23,
        SDT_COLLECTION = 24,
        SDT_COLLECTION_TYPE = SDT_COLLECTION,
        GX_BUSCOMP = 25,
        BUSCOMP_TYPE = GX_BUSCOMP,
        TRANSACTION_TYPE = 26,
        GX_EXTERNAL_OBJECT = 27,
        OBJECT = 28,
        GX_USRDEFTYP = 29,
        UDT = GX_USRDEFTYP,
        UDP_OBJECT = 30,
        COMPOSITE = 31,
        UntypedNode = 32,
        ARRAY = 33,
        GXTYPE = 34
    }
}
