namespace Evvidex.GXtest.BL.GeneXusWrapper
{
    using System;
    using System.Runtime.InteropServices;
    using Evvidex.GXtest.BL.Utils;
    using Evvidex.GXtest.Common;
    using Evvidex.GXtest.Common.Utils;
    using Artech.Architecture.Common.Objects;
    using Artech.Genexus.Common;
    using Artech.Genexus.Common.Entities;
    using Artech.Genexus.Common.Objects;
    using Artech.Genexus.Common.Types;

    /// <summary>
    /// Class to obtain info from KB Procedures
    /// </summary>
    public static class ProcedureHandler
    {
        /// <summary>
        /// Create a procedure in the KB
        /// </summary>
        /// <param name="model"> where to create the procedure</param>
        /// <param name="procedureName"> procedure name </param>
        /// <param name="guid">guid of the procedure touse</param>
        /// <param name="procedureSourceCode">source code of the procedure</param>
        /// <param name="rules">rules of the procedure</param>
        /// <param name="parentFolder">folder where to create the procedure</param>
        /// <returns>The created object</returns>
        public static Procedure CreateProcedure(KBModel model, string procedureName, Guid guid, string procedureSourceCode, string rules, [Optional] Folder parentFolder)
        {
            var procedure = new Procedure(model)
            {
                Name = procedureName
            };

            procedure.ProcedurePart.Source = procedureSourceCode;
            procedure.Rules.Source = rules;
            // The caller supplies the Guid, so the procedure gets a known identity instead of a
            // generated one.
            procedure.Guid = guid;

            // Without a folder, the parent stays as the constructor left it.
            if (parentFolder != null)
            {
                procedure.Parent = parentFolder;
            }

            return procedure;
        }

        /// <summary>
        /// Adds a variable to a procedure
        /// </summary>
        /// <param name="procedure"> procedure to modify </param>
        /// <param name="variableName"> name of the variable </param>
        /// <param name="variableType"> type of the variable </param>
        /// <param name="length"> length of the variable </param>
        /// <param name="decimals"> decimals of the variable</param>
        public static void AddSimpleVariableToProcedure(Procedure procedure, string variableName, eDBType variableType, int length, int decimals)
        {
            var variable = new Variable(variableName, procedure.Variables);
            // SDT and business component types are skipped without notice, because they take a
            // type name rather than length and decimals. Use AddCompositeVariableToProcedure for
            // them.
            if (variableType != eDBType.GX_SDT && variableType != eDBType.GX_BUSCOMP)
            {
                variable.Length = length;
                variable.Decimals = decimals;
                variable.Type = variableType;
                // No existing variable with this name is removed first, unlike the composite path.
                procedure.Variables.Variables.Add(variable);
            }
        }

        /// <summary>
        /// Adds a variable to a procedure
        /// </summary>
        /// <param name="model">model of the kb</param>
        /// <param name="procedure"> procedure to modify </param>
        /// <param name="variableName"> name of the variable </param>
        /// <param name="variableType"> type of the variable </param>
        /// <param name="compositeTypeName"> object providing the type </param>
        public static void AddCompositeVariableToProcedure(KBModel model, Procedure procedure, string variableName, eDBType variableType, string compositeTypeName)
        {
            var variable = new Variable(variableName, procedure.Variables);
            // Any type other than SDT or business component is ignored here.
            if (variableType == eDBType.GX_SDT || variableType == eDBType.GX_BUSCOMP)
            {
                // The composite type is resolved from its object name and written into the
                // variable.
                DataType.ParseInto(model, compositeTypeName, variable);
                // The variable is always a single instance, never a collection.
                variable.IsCollection = false;

                // Any variable with the same name is removed first, so the procedure keeps only
                // one variable with that name.
                RemoveVariable(procedure, variableName);
                procedure.Variables.Variables.Add(variable);
            }
        }

        private static void RemoveVariable(Procedure procedure, string variableName)
        {
            // Names are matched with an exact, case-sensitive string comparison.
            Variable foundVariable = procedure.Variables.Variables.Find(v => (v.Name == variableName));
            if (foundVariable != null)
            {
                procedure.Variables.Remove(foundVariable);
            }
        }

        /// <summary>
        /// Returns a procedure object givena certain name
        /// </summary>
        /// <param name="model"> model where to search</param>
        /// <param name="procedureName"> procedure name to search for</param>
        /// <returns>the found object</returns>
        public static Procedure GetProcedureObject(KBModel model, string procedureName)
        {
            return Procedure.Get(model, new QualifiedName(procedureName));
        }

        /// <summary>
        /// Runs a procedure
        /// </summary>
        /// <param name="targetModel">model where to search</param>
        /// <param name="generatorType">type of generator to run the proc in</param>
        /// <param name="procedureName">procedure name</param>
        /// <param name="parameters">params to pass in the procedure. They are NOT inferred based on the signature of the called procedure.</param>
        /// <returns>flag indicating whether the dll was obtained</returns>
        public static bool RunProcedure(KBModel targetModel, GeneratorType generatorType, string procedureName, string parameters = null)
        {
            Procedure procedure = GetProcedureObject(targetModel, procedureName);
            // A missing procedure is logged and reported as false, not thrown.
            if (procedure != null)
            {
                // Parameters are passed as one raw string and are not checked against the
                // procedure's signature.
                return KBManager.RunObject(targetModel, generatorType, procedure.Key, parameters);
            }

            ConsoleLog.AddErrorMessage(string.Format(Messages.ProcNotFound, procedureName), true, true);
            return false;
        }

        /// <summary>
        /// Runs a procedure receiving multiple variables
        /// </summary>
        /// <param name="targetModel">model where to search</param>
        /// <param name="generatorType">type of generator to run the proc in</param>
        /// <param name="procedureName">procedure name</param>
        /// <param name="parameters">params to pass in the procedure. Im weird order they were defined</param>
        /// <returns>flag indicating whether the dll was obtained</returns>
        public static bool RunProcedureMultipleVariables(KBModel targetModel, GeneratorType generatorType, string procedureName, string[] parameters = null)
        {
            // A null or empty array gives an empty string, not null, so RunProcedure's null
            // default is never used from here.
            string parameterValue = string.Empty;
            if (parameters != null && parameters.Length > 0)
            {
                // Values are joined as given, in array order. Example: {"1", "abc"} gives "1 abc".
                parameterValue = string.Join(" ", parameters);
            }

            return RunProcedure(targetModel, generatorType, procedureName, parameterValue);
        }
    }
}
