/*
 * Creates folders and modules marked with the IsGeneratedObject property, and mirrors an object's
 * location inside a tests module. MirrorPathInTestsModule picks the tests module from the object's
 * visibility and records the chain of the object's ancestors up to that module's parent. It
 * appends a "<name>Tests" folder to that chain, then walks down from the tests module. Existing
 * children are reused by name until one is missing; from then on every remaining entry is created.
 * GetFirstLevelModule serves the internal-visibility case, and ToIEnumerable adapts the enumerator
 * of a parent's Objects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Evvidex.GXtest.BL.Tests;
using Evvidex.GXtest.BL.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Common.Properties;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
   public static class FolderHandler
   {
      /// <summary>
      /// With returnExisting, the folder name is looked up in the parent's module, or in the parent
      /// itself when it is a Module. A match is returned as is, ignoring objectGuid.
      /// </summary>
      public static Folder CreateFolder(KBModel model, string folderName, Guid objectGuid, IKBObjectParent parent, bool returnExisting = false)
      {
         if (returnExisting)
         {
            if (Folder.Get(model,
                    new QualifiedName(parent is Module ? ((Module)parent).QualifiedNameString : ((IKBObject)parent).Module.QualifiedNameString,
                    folderName)) is Folder returnedObject)
            {
               return returnedObject;
            }
         }
         Folder createdObject = new Folder(model);
         createdObject.Name = folderName;
         createdObject.Guid = objectGuid;
         // A null parent places the new folder directly under the model's root module.
         createdObject.Parent = (KBObject)(parent ?? model.RootModule);
         createdObject.SetPropertyValue("IsGeneratedObject", true);
         createdObject.Save();
         return createdObject;
      }

      public static Module CreateModule(KBModel model, string moduleName, Module parentModule = null)
      {
         Module createdObject = new Module(model);
         createdObject.Name = moduleName;
         createdObject.Parent = parentModule ?? Module.GetRoot(model);
         createdObject.SetPropertyValue("IsGeneratedObject", true);
         createdObject.Save();
         return createdObject;
      }

      internal static KBObject MirrorPathInTestsModule(KBObject targetObject)
      {
         string name = targetObject.Name;

         KBModel model = targetObject.Model;
         Module parentModule;

         // Public objects map to the tests module under the root module. Internal objects map to
         // it under their first-level module. Private objects, and objects whose visibility is
         // unknown, map to it under their own module.
         if (targetObject.IsPublic || targetObject.IsPublicOnKnowledgeBase)
            parentModule = TestsManager.GetTestsModule(model, model.RootModule);
         else if (targetObject.IsInternal)
            parentModule = TestsManager.GetTestsModule(model, GetFirstLevelModule(targetObject));
         else if (targetObject.IsPrivate)
            parentModule = TestsManager.GetTestsModule(model, targetObject.Module);
         else
         {
            ConsoleLog.AddWarningMessage($"Unknown object visibility for target object '{targetObject.QualifiedNameString}'. Hanlding it as 'Private'.");
            parentModule = TestsManager.GetTestsModule(model, targetObject.Module);
         }

         // When IsDescendant holds, the object's current parent is returned and nothing is
         // created.
         if (parentModule.IsDescendant(targetObject))
            return targetObject.Parent;

         targetObject = targetObject.Parent;
         List<(string Name, bool IsModule)> objectPathList = new List<(string Name, bool IsModule)>();
         // Each ancestor is inserted at the front, so the list runs outermost first. For example,
         // if Invoice's parent is folder Billing and Billing's parent is the stop node, the list
         // becomes [Billing], and later [Billing, InvoiceTests].
         while (targetObject != null && targetObject != parentModule.Parent)
         {
            objectPathList.Insert(0, (targetObject.Name, targetObject is Module));
            targetObject = targetObject.Parent;
         }

         // Reaching the top without meeting parentModule.Parent yields a folder named exactly like
         // the object, with no "Tests" suffix, directly under the tests module. An existing folder
         // of that name is reused.
         if (targetObject == null)
            return CreateFolder(model, name, Guid.NewGuid(), parentModule, true);

         objectPathList.Add(($"{name}Tests", false));
         IKBObjectParent handler = parentModule;
         bool createFolder = false;
         // The first list entry is searched among parentModule's children. Once createFolder turns
         // true it stays true, so every later entry is created rather than looked up.
         foreach (var path in objectPathList)
         {
            if (!createFolder)
            {
               // Children are matched by exact, case-sensitive name with ==.
               List<KBObject> auxHandler = new List<KBObject>(handler.Objects.GetEnumerator().ToIEnumerable());
               if (auxHandler.Exists(x => x.Name == path.Name))
               {
                  handler = (IKBObjectParent)auxHandler.Find(x => x.Name == path.Name);
               }
               else
               {
                  createFolder = true;
               }
            }

            if (createFolder)
            {
               if (path.IsModule)
               {
                  handler = CreateModule(model, path.Name, (Module)handler);
               }
               else
               {
                  handler = CreateFolder(model, path.Name, Guid.NewGuid(), handler, true);
               }
            }
         }

         // Returns the last handler reached, which is the "<name>Tests" folder or an existing
         // object with that name.
         return (KBObject)handler;
      }

      /// <summary>
      /// Consumes the enumerator from its current position and does not reset it.
      /// </summary>
      public static IEnumerable<T> ToIEnumerable<T>(this IEnumerator<T> enumerator)
      {
         while (enumerator.MoveNext())
         {
            yield return enumerator.Current;
         }
      }

      /// <summary>
      /// Gets the first level module that kBObject belongs to.
      /// </summary>
      /// <param name="kBObject"></param>
      /// <returns>
      /// If kBObject is directly on RootModule, RootModule is returned.
      /// If kBObject is inside <c>SomeModule</c>, <c>SomeModule</c> is returned, no matter how deep kBObject is nested.
      /// </returns>
      internal static Module GetFirstLevelModule(KBObject kBObject)
      {
         KBModel model = kBObject.Model;
         if (kBObject.Module == model.RootModule)
            return kBObject.Module;
         KBObject firstLevelModule = kBObject;
         // Walks up from the object's module and keeps the last ancestor found before the root.
         // For an object in module A.B, the ancestors visited are B, then A, so A is returned. If
         // that last ancestor is not a Module, the root module is returned instead.
         for (KBObject ancestor = kBObject.Module; ancestor != null && ancestor != model.RootModule; ancestor = ancestor.Parent)
         {
            firstLevelModule = ancestor;
         }
         if (!(firstLevelModule is Module))
            return model.RootModule;
         return (Module)firstLevelModule;
      }

      
   }
}
