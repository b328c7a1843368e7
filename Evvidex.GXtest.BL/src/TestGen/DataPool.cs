using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;

namespace Evvidex.GXtest.BL.TestGen
{
    internal class DataPool
    {
        internal static string GetNewDataProviderSourceCode(List<SDTLevelDTO> levels, TestGenData testGenData, KBModel model)
        {
            if (testGenData.Algorithm == Common.Misc.Enums.CombinationAlgorithm.None && testGenData.TestCasesCount <= 0)
                return string.Empty;

            // Fill missing values when something has been unspecified
            // i.e., missing parameter values
            // In these cases, we need to either set the defaults, or fill the values, in order to generate the data providers appropriately.
            if (testGenData.ValuesSource == Common.Misc.Enums.TestGenSource.Math)
            {
                // The same method is used to calculate values for user defined types and SDTs.
                DataSetGen.GetData(levels, model).ForEach(x =>
                {
                    if (x.Values.Count > 0)
                    {
                        testGenData.ParameterValues.Add(x.Values);
                    }
                });
            }
            else if (testGenData.ParameterValues != null && testGenData.ParameterValues.Count > 0)
            {
                // User specified some values, check if any has been left unspecified (a parameter could have no values)
                if (testGenData.ParameterValues.Exists(pvs => pvs.Count == 0))
                {
                    // Get those levels that are being calculated
                    List<SDTLevelDTO> parametersThatAreBeingCalculated = levels.FindAll(lvl => lvl.IsParameterToCall && !lvl.ReadOnly);

                    for (int i = 0; i < testGenData.ParameterValues.Count; i++)
                    {
                        if (testGenData.ParameterValues[i].Count == 0)
                        {
                            List<DataSet> data = DataSetGen.GetData(new List<SDTLevelDTO> { parametersThatAreBeingCalculated[i] }, model, 1);

                            testGenData.ParameterValues[i] = data[0].Values;
                        }
                    }
                }
            }

            // Contains the param values that will generate all the combinations
            List<List<string>> paramsToCombine = new List<List<string>>();

            switch (testGenData.Algorithm)
            {
                case Common.Misc.Enums.CombinationAlgorithm.CartesianProduct:
                    ConsoleLog.AddInfoMessage(Messages.CartesianProductStarted);
                    int prod = 1;
                    testGenData.ParameterValues.ForEach(dataSet =>
                    {
                        prod *= dataSet.Count;
                    });
                    ConsoleLog.AddInfoMessage(string.Format(Messages.GeneratingAllProdCombs, prod));
                    paramsToCombine = GenUtils.CartesianProduct(testGenData.ParameterValues);
                    break;
                case Common.Misc.Enums.CombinationAlgorithm.Pairwise:
                    if (testGenData.ParameterValues.Count > 1)
                    {
                        ConsoleLog.AddInfoMessage(Messages.PairWiseStarted);
                        paramsToCombine = GenUtils.PairwiseCombination(testGenData.ParameterValues);
                    }
                    else
                    {
                        paramsToCombine = GenUtils.CartesianProduct(testGenData.ParameterValues); // one parameter: a data set per value
                    }
                    break;
                case Common.Misc.Enums.CombinationAlgorithm.None:
                    ConsoleLog.AddInfoMessage(Messages.RandomCombStarted);
                    ConsoleLog.AddInfoMessage(string.Format(Messages.GeneratingXTestCases, testGenData.TestCasesCount));
                    paramsToCombine = GenUtils.RandomCombination(testGenData.ParameterValues, testGenData.TestCasesCount);
                    break;
            }

            ConsoleLog.AddInfoMessage(string.Format(Messages.GenerationFinishedXTestCasesGenerated, paramsToCombine?.Count));

            StringBuilder sb = new StringBuilder();

            // data provider
            uint testCaseId = 1;
            foreach (List<string> pc in paramsToCombine)
            {
                // iterator
                int i = 0;
                sb.AppendLine($"{testGenData.SDT.Name}\n{{");

                foreach (SDTLevelDTO level in levels)
                {
                    if (level.Name == Common.Misc.Constants.TestCaseID)
                    {
                        sb.AppendLine(GetInitializationCodeForAttribute(level, $"{testCaseId}"));
                    }
                    else if (level.IsParameterToCall && !level.ReadOnly && i < pc.Count)
                    {
                        sb.AppendLine(GetInitializationCodeForAttribute(level, pc[i], testGenData.Separator));
                        i++;
                    }
                    else if (!level.ReadOnly)
                        sb.AppendLine(GetInitializationCodeForAttribute(level, null));
                }
                sb.AppendLine("}\n");
                testCaseId++;
            }
            return StringUtils.TabulateDataProviderSourceCode(sb.ToString(), true);
        }

        internal static string GetInitializationCodeForAttribute(SDTLevelDTO level, string value, char separator = ',')
        {
            // Non basic types come from Domains or they are Composite, collections or SDTs
            if (level.IsCollection)
                return GenUtils.CollectionInit(level, value, separator);

            if (level.IsDomainBased)
            {
                if (level.IsEnumerated)
                {
                    if (string.IsNullOrEmpty(value)) // provide an initial enumerated value if any. By giving a value in Domain type = Attribute-based, developers can specify a generic value
                    {
                        if (level.EnumValues != null && level.EnumValues.Count > 0)
                            value = level.EnumValues.First().Key;
                        else
                            throw new Exception(Messages.CUTFODomainEnumNoValue);
                    }

                    return GenUtils.DomainEnumInit(level.Name, level.DomainName, value);
                }
                else
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        // Theres a basic type associated to the domain.
                        value = DataSetGen.BasicTypeValues(level).FirstOrDefault();
                    }
                    return GenUtils.BasicTypeInit(level.Type, level.Name, value);
                }
            }
            else // Unsupported Domain SDT() or Untyped
            {
                if (Helper.IsBasic_eDBType(level.Type)) // not domain related
                {
                    return GenUtils.BasicTypeInit(level.Type, level.Name, value);
                }
                else if (Helper.IsExtended_eDBType(level.Type, level.CompositeTypeName))
                {
                    throw new Exception(UntranslatedMsgs.ExtTypesNotSDT);
                }
                else
                {
                    switch (level.Type)
                    {
                        case eDBType.GX_SDT:
                            return GenUtils.StructTypeInit(level.Name, value);
                        case eDBType.UntypedNode:
                            return GenUtils.AssignmentTypeInit(level.Name, value);
                        case eDBType.GX_COLLECTION:
                            // should never happen, IsCollection is a gxtest propriety and all GX_COLLECTION have that propriety set before initialized
                            // by GetValuesFromLevel()
                            return GenUtils.StructTypeInit(level.Name, GenUtils.SDTInit(level));
                        default:
                            return GenUtils.StructTypeInit(level.Name, value, "Initialize " + level.Name + " field(s) here");
                    }
                }
            }
        }
    }
}
