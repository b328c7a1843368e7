/*
 * Carries a data provider's name, Guid, source text, property pairs and parent folder DTO, and
 * turns it into a knowledge-base DataProvider. ToKBObject looks the object up by Guid and builds
 * and saves a new one only when none exists. Equals and GetHashCode give value semantics over
 * name, Guid, source and parent, so DTOs can be compared without touching the model.
 */
using System;
using System.Collections.Generic;
using Evvidex.GXtest.BL.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common.Objects;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.Objects
{
    public class DataProviderDTO : KBObjectDTO
    {
        public string Source { get; set; }
        public List<KeyValuePair<string, string>> Properties { get; set; }

        public DataProviderDTO(string dataProviderName, Guid guid, string dataProviderSourceCode, List<KeyValuePair<string, string>> properties, KBObjectDTO parentFolder
        )
        {
            Name = dataProviderName;
            Source = dataProviderSourceCode;
            Properties = properties;
            Parent = parentFolder;
            Guid = guid;
        }

        /// <summary>
        /// Properties take no part in equality, so two DTOs that differ only in their property
        /// pairs compare equal. Parent equality recurses through the parent DTO's own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                    return false;

                DataProviderDTO dataProvider = (DataProviderDTO)obj;

                bool dataProviderEqual = (Source == dataProvider.Source &&
                            Name == dataProvider.Name &&
                            Guid.Equals(dataProvider.Guid));
                if (Parent != null)
                {
                    dataProviderEqual = dataProviderEqual && this.Parent.Equals(dataProvider.Parent);
                }
                else
                {
                    dataProviderEqual = dataProviderEqual && (dataProvider.Parent == null);
                }

                return dataProviderEqual;
            }
            catch
            {
                // Any exception thrown during the comparison yields false instead of propagating.
                return false;
            }
        }

        public override KBObject ToKBObject(KBModel model, KBObject parent)
        {
            // An existing object with the same Guid is returned unchanged: this DTO's name,
            // source, properties and parent are not applied to it.
            DataProvider dataProvider = DataProvider.Get(model, Guid);

            if (dataProvider == null)
            {
                dataProvider = new DataProvider(model)
                {
                    Name = Name,
                    Guid = Guid
                };
                // Properties, source and parent are all assigned before the single Save, so the
                // first save already holds them.
                ObjectPropertiesHelper.SetObjectProperties(dataProvider, Properties);
                dataProvider.DataProviderSource.Source = Source;
                dataProvider.Parent = parent;
                KBObjectSavePreferences savePreferences = new KBObjectSavePreferences() { ForceSave = true };
                dataProvider.Save(savePreferences);

            }

            return dataProvider;
        }

        public override int GetHashCode()
        {
            var hashCode = -762172230;
            // The base hash already mixes in Name, Guid and Parent; Source and Name are folded in
            // after it.
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Source);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name);
            return hashCode;
        }
    }
}
