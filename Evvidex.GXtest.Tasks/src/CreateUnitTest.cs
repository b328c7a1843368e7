/*
 * Creates a unit test object in the KB, either generated from an existing testable object or as an
 * empty test with a given name. ForObject takes precedence: when it is set, the object is looked
 * up and checked to be testable. A Generator then builds the test plus an optional data provider
 * and SDT, and their names become outputs. When only UnitTestName is set, an empty unit test
 * procedure with that name is added to the design model; with neither, an error is logged. A basic
 * license is required first. Every path ends the output section and unsubscribes output in the
 * finally block.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Initializers;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using static Evvidex.GXtest.BL.Package.Properties;
using static Evvidex.GXtest.BL.Package.Properties.Unit;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using static Evvidex.GXtest.Common.Misc.Enums;
using Artech.Common.Exceptions;
using Artech.MsBuild.Common;
using System;
using System.Linq;
using Artech.Architecture.Common.Helpers;
using Microsoft.Build.Framework;

namespace Evvidex.GXtest.Tasks
{
    public class CreateUnitTest : GXtestLicensedTask
    {
        public string ForObject { get; set; }

        [Output]
        public string UnitTestName { get; set; }

        [Output]
        public string SDTName { get; set; }

        [Output]
        public string DataProviderName { get; set; }

        /// <summary>
        /// -1 means not set; in that case the count is read from the KB's data-sets property when a
        /// test is generated.
        /// </summary>
        public int DataSetsCount { get; set; } = -1;

        public override bool Execute()
        {
            bool retVal = true;

            // Error messages also mark the whole task as failed through the captured retVal, so
            // callers only need to log.
            void LogMessage(string message, bool error, bool isLicense)
            {
                if (error)
                {
                    retVal = false;
                    Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(message);
                }
                else
                {
                    Artech.Architecture.Common.Services.CommonServices.Output.AddText(message);
                }
            }

            //limpio variables output
            DataProviderName = string.Empty;
            // Only the generated-object outputs are cleared; UnitTestName is left alone because
            // the empty-test branch reads it as an input.
            SDTName = string.Empty;
            
            try
            {
                InitializeTask();
                
                Artech.Architecture.Common.Services.CommonServices.Output.StartSection(Messages.CreateUnitTestTask);

                string message = string.Empty;
                // A failed license check is turned into an exception so the catch block reports it
                // with its stack trace and sets retVal to false.
                if (!CheckLicense(LicenseLayer.BasicLayerId, out message))
                {
                    throw new Exception(message);
                }

                if (!string.IsNullOrEmpty(ForObject))
                {
                    // Only the first object matched by the name is used.
                    var for_object = ObjectNameListHelper.GetObjects(KB.DesignModel, ForObject).FirstOrDefault();
                    if (for_object == null)
                    {
                        LogMessage(string.Format(Messages.KBObjectNotFound, ForObject), true, false);
                    }
                    else
                    {
                        if (ObjectHandler.IsTestableObject(for_object))
                        {
                            ExtensionInitialization.Initialize(KB.DesignModel);
                            LogMessage(string.Format(Messages.CreatingUnitTestFor, for_object.TypeDescriptor.Name,
                                ForObject), false,
                                false);
                            
                            // Example: with DataSetsCount left at -1 and the KB property holding
                            // "5", five test cases are generated. A value set by the caller, or a
                            // property that does not parse, leaves DataSetsCount as it was.
                            if (DataSetsCount == -1 &&
                                int.TryParse(
                                    KB.DesignModel.GetPropertyValueString(Unit.Generation.DataSetsCountPropertyName),
                                    out int blockCount))
                            {
                                DataSetsCount = blockCount;
                            }
                            
                            // Generation combines new random values with the mixed combination
                            // algorithm, with Rest set to false.
                            TestGenData genData = new TestGenData
                            {

                                Target = for_object,
                                Model = KB.DesignModel,
                                TestCasesCount = (uint)DataSetsCount,
                                Rest = false,
                                Algorithm = CombinationAlgorithm.Mixed,
                                ValuesSource = TestGenSource.NewRandomValues
                            };

                            Generator generator = new Generator(Context, genData);

                            // A failed generation sets retVal to false without adding a message
                            // here.
                            if (generator.Generate())
                            {
                                UnitTestName = genData.Test.QualifiedNameString;
                                // The data provider and SDT may not be produced; these outputs
                                // then become null rather than the cleared empty string.
                                DataProviderName = genData.DataProvider?.QualifiedNameString;
                                SDTName = genData.SDT?.QualifiedNameString;
                            }
                            else
                            {
                                retVal = false;
                            }
                        }
                        else
                        {
                            LogMessage(Messages.OnlyCreateUTestsForAvailable, true, false);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(UnitTestName))
                {
                    Artech.Architecture.Common.Services.CommonServices.Output.AddText(string.Format(Messages.CreatingEmptyUnitTest, UnitTestName));
                    
                    // The name is passed unchanged to CreateUnitTestDTO, and the resulting DTO is
                    // turned into a KB object in the design model.
                    ProcedureDTO.CreateUnitTestDTO(UnitTestName).ToKBObject(KB.DesignModel);
                }
                else
                {
                    LogMessage(Messages.MissingParamsCreateUnitTestTask, true, false);
                }
            }
            catch (Exception ex)
            {
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(ex.Message);
                Artech.Architecture.Common.Services.CommonServices.Output.AddErrorLine(ex.StackTrace);
                ExceptionManager.LogException(ex);
                retVal = false;
            }
            finally
            {
                Artech.Architecture.Common.Services.CommonServices.Output.EndSection(Messages.CreateUnitTestTask, retVal);
                OutputUnsubscribe();
            }

            return retVal;
        }
    }
}
