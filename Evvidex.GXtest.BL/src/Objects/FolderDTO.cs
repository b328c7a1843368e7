/*
 * Describes a folder as a name, a GUID and an optional parent DTO. Equality compares the name, the
 * GUID and the parent's name and GUID, looking only one level up the tree. ToKBObject turns the
 * description into a KB folder: it reuses an existing folder with the same name, or otherwise
 * creates and saves a new one under the given parent or the model's root folder.
 */
using System;
using System.Runtime.InteropServices;
using Artech.Architecture.Common.Objects;
using Evvidex.GXtest.BL.GeneXusWrapper;

namespace Evvidex.GXtest.BL.Objects
{
    public class FolderDTO : KBObjectDTO
    {
        /// <summary>
        /// The guid string is parsed with new Guid, so a null or malformed value throws here. The
        /// parent is null for a top-level folder, as Loader passes for the root.
        /// </summary>
        public FolderDTO(string name, string guid, [Optional] KBObjectDTO parent)
        {
            Name = name;
            Guid = new Guid(guid);
            Parent = parent;
        }

        /// <summary>
        /// Runtime types must match exactly, so a derived type never equals a FolderDTO. Parents
        /// are compared only by name and GUID, not by their own parents. For example, two "Tests"
        /// folders with the same GUID and null parents are equal, but if only one has a parent they
        /// are not. Any exception, such as a null Name, yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                {
                    return false;
                }

                var otherFolder = (FolderDTO)obj;

                if (!(Name.Equals(otherFolder.Name) && Guid.Equals(otherFolder.Guid)))
                {
                    return false;
                }

                if (Parent == null)
                {
                    return otherFolder.Parent == null;
                }

                if (otherFolder.Parent == null)
                {
                    return false;
                }

                return Parent.Name.Equals(otherFolder.Parent.Name) && Parent.Guid.Equals(otherFolder.Parent.Guid);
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

        /// <summary>
        /// Looks for an existing folder by name only, ignoring the GUID. A folder that is found is
        /// returned unchanged, even if its parent differs.
        /// </summary>
        public override KBObject ToKBObject(KBModel model, KBObject parent)
        {
            FolderHandler fh = new FolderHandler(model);
            var folder = fh.GetFolder(Name);
            if (folder != null)
            {
                return folder;
            }

            Folder newFolder = new Folder(model);
            newFolder.Name = Name;
            newFolder.Guid = Guid;

            // A null parent places the new folder under the model's root folder.
            if (parent != null)
            {
                newFolder.Parent = parent;
            }
            else
            {
                newFolder.Parent = FolderHandler.GetRootFolder(model);
            }

            // The folder is saved before it is returned, so the caller receives an already
            // persisted object.
            newFolder.Save();

            return newFolder;
        }
    }
}
