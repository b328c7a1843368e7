/*
 * Finds, filters, names and resolves knowledge base objects for test generation. The tree
 * conversion turns a DTO tree into a KBObject tree top-down, handing each created parent to its
 * children. The testability checks accept non-test procedures, data providers and
 * business-component transactions, and reject null objects and read-only GXtest assertion
 * procedures; one variant also rejects generated objects. The naming helpers parse
 * "Type:Module.Name" and "Name, Module" strings and resolve them against the model.
 * GetAvailableNameFrom probes IsNameAvailable repeatedly to find a free name within the model's
 * length limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Artech.Architecture.Common.Descriptors;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.Utils;
using Artech.Genexus.Common.Objects;
using Evvidex.GXtest.BL.Settings;
using Artech.Genexus.Common.Out;
using Artech.Udm.Framework;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Common.ImageManager;
using Evvidex.GXtest.BL.Objects;
using Attribute = Artech.Genexus.Common.Objects.Attribute;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Artech.Common.Helpers.Errors;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.BL.Package;
using static Evvidex.GXtest.BL.Package.Properties;
using Artech.Common.Collections;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
    public static class ObjectHandler
    {
        public static TreeNode<KBObject> CreateKBObjectsFromTree(TreeNode<KBObjectDTO> objectsTree, KBModel designModel)
        {
            return ConvertUnitTestObjectsToKBObjects(objectsTree, null, designModel);
        }

        private static TreeNode<KBObject> ConvertUnitTestObjectsToKBObjects(TreeNode<KBObjectDTO> objectsTree, KBObject parent, KBModel designModel)
        {
            // Each node's object is created before its children, so every child receives its
            // already built parent, and the root gets a null parent.
            TreeNode<KBObject> treeNode = new TreeNode<KBObject>(objectsTree.Item.ToKBObject(designModel, parent));

            foreach (TreeNode<KBObjectDTO> child in objectsTree.Children)
            {
                treeNode.AddChild(ConvertUnitTestObjectsToKBObjects(child, treeNode.Item, designModel));
            }

            return treeNode;
        }

        public static bool IsTestableAndNotGeneratedObject(KBObject obj)
        {
            // Objects whose generated-object property is true are excluded on top of the
            // testability rules.
            return IsTestableObject(obj) && !obj.GetPropertyValue<bool>(General.GeneratedObjectPropertyName);
        }

        public static bool IsTestableObject(KBObject obj)
        {
            if (obj == null || IsGXtestAssertion(obj))
                return false;
            return IsTestableObjectMinimumCheck(obj);
        }
        internal static bool IsTestableObjectMinimumCheck(KBObject obj)
        {
            // Transactions count only when they are business components.
            return IsProcedureAndNotATest(obj) || obj is DataProvider || (obj is Transaction transaction && transaction.IsBusinessComponent);
        }

        public static IEnumerable<KBObject> GetTestableObjects(KBModel model)
        {
            // Three lazy queries are built: procedures without tests, all data providers, and
            // objects whose idISBUSINESSCOMPONENT is true. They are concatenated without removing
            // duplicates.
            IEnumerable<KBObject> procedures = model.Objects.GetAll(ObjClass.Procedure).Where(p => !p.IsATest());
            IEnumerable<KBObject> dps = model.Objects.GetAll(ObjClass.DataProvider);
            IEnumerable<KBObject> bcs = model.Objects.GetByPropertyValue("idISBUSINESSCOMPONENT", true);
            return procedures.Concat(dps).Concat(bcs);
        }

        public static IEnumerable<KBObject> GetNotReadOnlyTestableObjects(KBModel model)
        {
            return GetTestableObjects(model).FindAll(x => x.IsReadOnly == false);
        }

        private static bool IsGXtestAssertion(KBObject obj)
        {
            // An assertion is read-only, belongs to the module whose GUID matches the configured
            // GXtest module id, and has a qualified name starting with "GXtest.Assert"
            // (case-sensitive).
            return obj.IsReadOnly && Settings.ConfigSettings.GXtestModuleId.Equals(obj.ModuleGuid.ToString()) && obj.QualifiedNameString.StartsWith("GXtest.Assert");
        }

        public static bool IsProcedureAndNotATest(KBObject kbObject)
        {
            return kbObject is Procedure && !kbObject.IsATest();
        }

        /// <summary>
        /// Accepts "Type:Module.Name". Text before a colon that is not at index 0 is looked up as
        /// an object type, and the part before the last period names the module searched in;
        /// "Procedure:Sales.OrderTest" searches module Sales among procedures. A module that is not
        /// found, or none given, falls back to the root module.
        /// </summary>
        public static bool IsNameAvailable(KBModel model, Module parentModule, string name)
        {
            Guid? objTypeGuid = null;
            string objName = name;

            int colonIdx = name.IndexOf(':');
            if (colonIdx > 0)
            {
                objTypeGuid = KBObjectDescriptor.Get(name.Substring(0, colonIdx)).Id;
                objName = name.Substring(colonIdx + 1);
            }
            var lastPeriodIdx = objName.LastIndexOf(".");
            if (lastPeriodIdx > 0)
            {
                var moduleName = objName.Substring(0, lastPeriodIdx);
                parentModule = Module.Get(model, new QualifiedName(moduleName));
            }
            if (parentModule == null)
            {
                parentModule = model.RootModule;
            }

            ResolveResult result;

            // The name counts as free only when ResolveName finds no match.
            bool exists = model.Objects.ResolveName(parentModule, objTypeGuid, objName, out result);

            if (exists)
            {
                return false;
            }
            return true;
        }
        internal static string GetAvailableNameFrom(TestGenData testGenData, string suffix = "")
        {
            // The suffix becomes "RestTest" or "Test" followed by the given suffix, so suffix
            // "Data" gives "TestData".
            suffix = (testGenData.Rest ? "RestTest" : "Test") + suffix;
            return GetAvailableNameFrom(testGenData.Target, suffix);
        }

        /// <summary>
        /// Names over the model's OBJNAME_LEN limit lose characters before the suffix. With a limit
        /// of 10, "Customers" plus "Test" gives "CustomTest". If that is taken, one more character
        /// goes and a counter follows, giving "CustoTest2", "CustoTest3" and so on. When the
        /// counter gains a digit and the name would reach the limit, another character before the
        /// suffix is removed, so 10 gives "CustTest10". Untrimmed names such as "CustTest" just get
        /// the counter.
        /// </summary>
        public static string GetAvailableNameFrom(KBObject kbObject, string suffix = "")
        {
            KBModel model = kbObject.Model;

            Module module = kbObject.Module;

            var originalName = kbObject.Name;
                             var nameWithSuffix = originalName + suffix;
            var maxNameLen = (int)model.GetPropertyValue("OBJNAME_LEN");
            // A suffix that fills the whole limit leaves no room for the name, so it is rejected.
            if (suffix.Length >= maxNameLen)
                throw new Exception(Messages.ObjectNameLengthError);
            
            var nameWasTrimmed = nameWithSuffix.Length > maxNameLen;

            nameWithSuffix = nameWasTrimmed ? originalName.Remove(maxNameLen - suffix.Length) + suffix : nameWithSuffix;

            if (!IsNameAvailable(model, module, nameWithSuffix))
            {
                int i = 2;
                // Index Length-1-suffix.Length is the last character before the suffix.
                nameWithSuffix = nameWasTrimmed ? nameWithSuffix.Remove(nameWithSuffix.Length -1 - suffix.Length, 1) : nameWithSuffix;
                while (!IsNameAvailable(model, module, $"{nameWithSuffix}{i}"))
                {
                    i ++;
                    nameWasTrimmed = nameWithSuffix.Length + i.ToString().Length >= maxNameLen;
                    if (i.ToString().Length > (i-1).ToString().Length & nameWasTrimmed)
                        nameWithSuffix = nameWithSuffix.Remove(nameWithSuffix.Length -1 - suffix.Length, 1);
                }
                nameWithSuffix = $"{nameWithSuffix}{i}";
            }
            return nameWithSuffix;
        }

        public static KBObject GetObject(KBModel model, string objType, string objName)
        {
            // With a type name, an unknown type yields null; without one, objects of any type
            // match. Resolution always starts at the root module.
            if (!string.IsNullOrEmpty(objType))
            {
                KBObjectDescriptor desc = KBObjectDescriptor.Get(objType);
                if (desc != null)
                    return ResolveObjectName(model, desc.Id, objName);
            }
            else
                return ResolveObjectName(model, null, objName);
            return null;
        }

        public static KBObject ResolveObjectName(KBModel model, Guid? objType, string objName)
        {
            ResolveResult resolveResult;
            if (objName.Contains(','))
            {
                // "Customer, Sales" becomes "Sales.Customer". Only the first two comma parts are
                // used.
                var names = objName.Split(',');
                objName = names[1].Trim() + '.' + names[0].Trim();
            }
            if (model.Objects.ResolveName(model.RootModule, objType, objName, out resolveResult))
                return resolveResult.Match;
            else
                return null;
        }
        public static SDT GetOutputSDT(DataProvider dataProvider)
        {
            // The output SDT comes from the data provider's OutputSDT property. Null is returned
            // when the provider is null, the property is unset, or its object is not found or is
            // not an SDT.
            if (dataProvider != null)
            {
                var outputSDT = dataProvider.GetPropertyValue<DataProviderOutputReference>("OutputSDT");
                if (outputSDT != null)
                {
                    var outputSDTObject = outputSDT.GetKBObject(dataProvider.Model);
                    if (outputSDTObject != null)
                    {
                        return (outputSDTObject as SDT);
                    }
                }
            }
            return null;
        }
    }
}
