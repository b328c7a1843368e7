/*
 * Describes a GeneXus procedure and turns it into a saved Procedure in a model; the procedure is
 * described by its source, rules, variables, property pairs and parent folder. Factory methods
 * preset the property flags that mark a procedure as a unit, REST or web UI test, and the web
 * variant also adds a driver variable. ToKBObject reuses any procedure with the same Guid.
 * Otherwise it builds one, adds the variables, applies the properties and saves it, falling back
 * to commented-out source if validation rejects it. Equals and GetHashCode compare by value, with
 * Properties left out of both.
 */
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common.Utils;
using Artech.Common.Diagnostics;

namespace Evvidex.GXtest.BL.Objects
{
    public class ProcedureDTO : KBObjectDTO
    {
        public string Source { get; set; }
        public string Rules { get; set; }
        public List<VariableDTO> Variables { get; set; }
        public List<KeyValuePair<string, string>> Properties { get; set; }

        public ProcedureDTO(string procedureName, Guid guid, string procedureSourceCode, string procedureRules, KBObjectDTO parentFolder)
        {
            Name = procedureName;
            Source = procedureSourceCode;
            Rules = procedureRules;
            Parent = parentFolder;
            Guid = guid;
            // Both lists start empty rather than null, so ToKBObject can iterate Variables and
            // pass Properties for DTOs built here.
            Variables = new List<VariableDTO>();
            Properties = new List<KeyValuePair<string, string>>();
        }

        /// <summary>
        /// Sets exactly two flags, the generic test property and the unit-test property, both to
        /// the string "true"; this replaces the empty list the constructor set.
        /// </summary>
        public static ProcedureDTO CreateUnitTestDTO(string procedureName, Guid guid, string procedureSourceCode, string procedureRules, KBObjectDTO parentFolder)
        {
            return new ProcedureDTO(procedureName, guid, procedureSourceCode, procedureRules, parentFolder)
            {
                Properties = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>(TestObjectsHelper.TestProperty, "true"),
                        new KeyValuePair<string, string>(TestObjectsHelper.UnitTestProperty, "true"),
                    }
            };
        }
        /// <summary>
        /// Shortcut for a root-level unit test: a fresh random Guid, empty source, the rules text
        /// Parm(); and no parent folder.
        /// </summary>
        public static ProcedureDTO CreateUnitTestDTO(string procedureName)
        {
            return CreateUnitTestDTO(procedureName, Guid.NewGuid(), string.Empty, "Parm();", null);
        }
        public static ProcedureDTO CreateRestTestDTO(string procedureName, Guid guid, string procedureSourceCode, string procedureRules, KBObjectDTO parentFolder)
        {
            return new ProcedureDTO(procedureName, guid, procedureSourceCode, procedureRules, parentFolder)
            {
                Properties = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>(TestObjectsHelper.TestProperty, "true"),
                        new KeyValuePair<string, string>(TestObjectsHelper.RestTestProperty, "true"),
                    }
            };
        }
        /// <summary>
        /// Besides the generic test flag, this marks the procedure as both a web UI test and a UI
        /// test. It also supplies one CHARACTER variable named driver.
        /// </summary>
        public static ProcedureDTO CreateWebTestDTO(string procedureName, Guid guid, string procedureSourceCode, string procedureRules, KBObjectDTO parentFolder)
        {
            return new ProcedureDTO(procedureName, guid, procedureSourceCode, procedureRules, parentFolder)
            {
                Properties = new List<KeyValuePair<string, string>>()
                    {
                        new KeyValuePair<string, string>(TestObjectsHelper.TestProperty, "true"),
                        new KeyValuePair<string, string>(TestObjectsHelper.UITestWebProperty, "true"),
                        new KeyValuePair<string, string>(TestObjectsHelper.UITestProperty, "true"),
                    },
                Variables = new List<VariableDTO>()
                    {
                        new VariableDTO("driver", eDBType.CHARACTER, "Webdriver, GXtest")
                    }
            };

        }
        /// <summary>
        /// Places the procedure directly under the model's root module.
        /// </summary>
        public KBObject ToKBObject(KBModel model)
        {
            return ToKBObject(model, model.RootModule);
        }
        public override KBObject ToKBObject(KBModel model, KBObject parent)
        {
            // The lookup is by Guid only. When a procedure is found, it is returned as is and none
            // of this DTO's values are written to it.
            Procedure procedure = Procedure.Get(model, Guid);

            if (procedure == null)
            {
                Procedure modelProcedure = new Procedure(model)
                {
                    Name = Name,
                    Guid = Guid
                };
                modelProcedure.ProcedurePart.Source = Source;
                modelProcedure.Rules.Source = Rules;
                modelProcedure.Parent = parent;

                foreach (VariableDTO var in Variables)
                {
                    // Each variable adds itself to the procedure through the ref parameter. This
                    // runs before Save, so the variables are part of the first save.
                    var.ToGenexusObject(model, ref modelProcedure);
                }

                ObjectPropertiesHelper.SetObjectProperties(modelProcedure, Properties);

                procedure = modelProcedure;

                KBObjectSavePreferences savePreferences = new KBObjectSavePreferences() { ForceSave = true };

                // If validation rejects the procedure, the source is replaced with
                // StringUtils.CommentCode(Source) and saved again, so the object is still created.
                // A second failure is not caught and propagates to the caller.
                try
                {
                    procedure.Save(savePreferences);
                }
                catch (ValidationException)
                {
                    procedure.ProcedurePart.Source = StringUtils.CommentCode(Source);
                    procedure.Save(savePreferences);
                }


            }

            return procedure;

        }
        /// <summary>
        /// Properties are not compared. Variables are compared in order through SequenceEqual, so
        /// the same variables in a different order make the DTOs unequal. If only the other DTO's
        /// Variables is null, SequenceEqual throws and the catch returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null || GetType() != obj.GetType())
                    return false;

                ProcedureDTO procedure = (ProcedureDTO)obj;

                bool procedureEqual = (Source == procedure.Source &&
                            Name == procedure.Name &&
                            Guid.Equals(procedure.Guid)
                            && Rules == procedure.Rules);
                if (Parent != null)
                {
                    procedureEqual = procedureEqual && this.Parent.Equals(procedure.Parent);
                }
                else
                {
                    procedureEqual = procedureEqual && (procedure.Parent == null);
                }
                if (Variables != null)
                {
                    procedureEqual = procedureEqual && Variables.SequenceEqual(procedure.Variables);
                }
                else
                {
                    procedureEqual = procedureEqual && (procedure.Variables == null);
                }

                return procedureEqual;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            var hashCode = 387253964;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Source);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Rules);
            // Order-sensitive fold over the variables with seed 17: two variables hashing to 5 and
            // 7 give (17*31+5)*31+7 = 16499. A null variable counts as 0, and a null list adds 0.
            hashCode = hashCode * -1521134295 + (Variables == null ? 0 : Variables.Aggregate(17, (h, v) => h * 31 + (v == null ? 0 : v.GetHashCode())));
            return hashCode;
        }
    }
}
