// Stand-in for the object-kind identifiers of the GeneXus SDK (Artech.Genexus.Common).
using System;

namespace Artech.Genexus.Common
{
    public static class ObjClass
    {
        public static readonly Guid Procedure = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000001");
        public static readonly Guid DataProvider = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000002");
        public static readonly Guid SDT = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000003");
        public static readonly Guid Transaction = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000004");
        public static readonly Guid WebPanel = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000005");
        public static readonly Guid Attribute = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000006");
        public static readonly Guid Domain = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000007");
        public static readonly Guid ExternalObject = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000008");
        public static readonly Guid WikiFileKBObject = new Guid("6a3c1f8e-2b4d-4e5f-9a01-000000000009");
        public static readonly Guid WorkWithDevices = new Guid("6a3c1f8e-2b4d-4e5f-9a01-00000000000a");
        public static readonly Guid SDPanel = new Guid("6a3c1f8e-2b4d-4e5f-9a01-00000000000b");
        public static readonly Guid Dashboard = new Guid("6a3c1f8e-2b4d-4e5f-9a01-00000000000c");
    }
}
