/*
 * Builds a tree of KB objects linked by references from a root object. By default it follows
 * references made from an object; with reverse it follows references made to it. The root is
 * always included, while any other object is included only if condition accepts it. A node's
 * children are its accepted references that have not yet been visited. Visited keys are kept in
 * keyObjects for the life of the instance, so a second GetCallTree on the same instance skips
 * objects already placed by the first.
 */
using System;
using System.Collections.Generic;
using Artech.Udm.Framework;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Helpers;

namespace Evvidex.GXtest.BL.GeneXusWrapper
{
   public class CallTreeGetter
   {
      private KBModel model;
      private Func<KBObject, bool> condition;
      private List<EntityKey> keyObjects = new List<EntityKey>();

      public CallTreeGetter(KBModel kbModel, Func<KBObject, bool> condition)
      {
         model = kbModel;
         this.condition = condition;
      }

      /// <summary>
      /// deep limits levels below the root. With deep = 1, the root gets only its direct references
      /// and those children get none. The default of -1 keeps decreasing and never reaches 0, so
      /// depth is unbounded.
      /// </summary>
      public TreeNode<KBObject> GetCallTree(KBObject kbObject, bool reverse = false, int deep = -1)
      {
         return GetCallTreeRecursive(kbObject, reverse, deep, true);
      }

      public TreeNode<KBObject> GetCallTreeRecursive(KBObject kbObject, bool reverse, int deep, bool isFirstCall = false)
      {
         TreeNode<KBObject> returnNode = null;

         if (isFirstCall || condition(kbObject))
         {
            returnNode = new TreeNode<KBObject>(kbObject);
            // Only included objects are recorded as visited. An object rejected by condition is
            // tested again each time another node references it.
            keyObjects.Add(kbObject.Key);
            if (deep != 0)
            {
               // A new ReferenceKeyCache is created for every included node.
               ReferenceKeyCache cache = new ReferenceKeyCache(model);
               IEnumerable<EntityKeyReference> refs = reverse ? cache.GetReferencesTo(kbObject.Key) : cache.GetReferencesFrom(kbObject.Key);
               foreach (EntityKeyReference reference in refs)
               {
                  // The walk is depth-first, so an object referenced from several places is
                  // attached under the first branch that reaches it.
                  if (!keyObjects.Contains(reference.Key))
                  {
                     TreeNode<KBObject> node = GetCallTreeRecursive(model.Objects.Get(reference.Key), reverse, deep - 1);
                     if (node != null)
                        returnNode.AddChild(node);
                  }
               }
            }
         }
         return returnNode;
      }
   }

}
