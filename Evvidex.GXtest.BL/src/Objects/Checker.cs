/*
 * Answers two questions about knowledge-base content: whether the generator of a model's
 * environment target is one the KB manager supports, and which names a tree of object DTOs holds.
 */
using System;
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;

namespace Evvidex.GXtest.BL.Objects
{
    public static class Checker
    {
        public static bool IsGeneratorSupportedInModule(KBModel model)
        {
            // Any missing link in the model, environment and target chain gives false rather than
            // an exception.
            if (model == null ||
            model.Environment == null ||
            model.Environment.TargetModel == null) { return false; }

            GxModel gxModel = model.Environment.TargetModel.GetAs<GxModel>();

            if (gxModel == null || gxModel.Generator == null) { return false; }

            return GeneXusWrapper.KBManager.IsASupportedGenerator(gxModel.Generator.GeneratorType);
        }

        /// <summary>
        /// Pre-order walk: a root R with children A (itself the parent of C) and B yields [R, A, C,
        /// B].
        /// </summary>
        public static List<string> GetNames(TreeNode<KBObjectDTO> objects)
        {
            List<string> names = (new List<string> { objects.Item.Name });
            foreach (TreeNode<KBObjectDTO> child in objects.Children)
            {
                names.AddRange(GetNames(child));
            }

            return names;
        }

    }
}
