/*
 * Builds a GeneXus test procedure, either a unit test or a REST test, for the object in
 * TestGenData.Target, together with an SDT and a data provider that hold the test data when
 * parameters have to be supplied. Generate checks that the target is testable and licensed, then
 * picks the test name and the mirrored folder in the tests module. It builds a ProcedureDTO
 * through the unit or REST helper, saves it as a Procedure, and finally moves the new objects into
 * that folder. TestName, Parent and ReusedSDT are set during Generate and read by the helpers,
 * while TestGenData collects every object that is created. On any failure, those created objects
 * are deleted again.
 */
using System.Collections.Generic;
using Artech.Architecture.Common.Objects;
using Artech.Common.Helpers.Structure;
using Artech.Genexus.Common;
using Artech.Udm.Framework;
using System.Linq;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.License;
using Evvidex.GXtest.BL.TestGen.DataTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.CustomTypes;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common.Misc;
using Artech.Common.Properties;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.Common;
using Artech.Architecture.Common.Services;
using Evvidex.GXtest.Common.Utils;
using Artech.Common.Diagnostics;
using Artech.Common.Exceptions;

namespace Evvidex.GXtest.BL.TestGen
{
    /// <summary>
    /// Used once per generation: the constructor stores the inputs, and Generate runs the whole
    /// process and fills TestGenData with the created objects.
    /// </summary>
    public class Generator
    {
        private OperationContext Context { get; set; }
        /// <summary>
        /// Holds the input choices (target, model, Rest flag) and also receives the created SDT,
        /// DataProvider and Test, so cleanup and logging can find them.
        /// </summary>
        private Evvidex.GXtest.BL.TestGen.DataTypes.TestGenData TestGenData { get; set; }
        private string TestName { get; set; }
        /// <summary>
        /// Folder returned by MirrorPathInTestsModule for the target; the test is created under it,
        /// and the SDT and data provider are moved into it at the end.
        /// </summary>
        private KBObject Parent { get; set; }
        /// <summary>
        /// True when FindReusableSDT found an existing generated SDT; then that SDT is neither
        /// deleted on failure nor moved.
        /// </summary>
        private bool ReusedSDT { get; set; }

        public Generator(OperationContext context, Evvidex.GXtest.BL.TestGen.DataTypes.TestGenData testGenData)
        {
            Context = context;
            TestGenData = testGenData;
        }

        /// <summary>
        /// Returns true only when the test procedure, and any SDT and data provider it needs, were
        /// saved and placed; otherwise the error is logged and false is returned.
        /// </summary>
        public bool Generate()
        {
            if (!GeneXusWrapper.ObjectHandler.IsTestableObject(TestGenData.Target))
            {    
                ConsoleLog.AddErrorMessage(Messages.ObjectNotUnitTestable, true, true);
                return false;
            }
            // The license check runs only after the testability check passes, and both failures
            // return before any log section is opened.
            LicenseCheckResult licResult = Evvidex.GXtest.BL.License.LicenseManager.CheckLicense(Context, LicenseLayer.BasicLayerId);
            if (!licResult.OK)
            {
                ConsoleLog.AddErrorMessage(licResult.Message, true, true);
                return false;
            }
            if (TestGenData.Rest)
                ConsoleLog.StartSectionLog(Messages.CreateRestTestSectionName);
            else
                ConsoleLog.StartSectionLog(Messages.CreateUnitTestSectionName);
            // Stays false unless every step in the try block completes, so any exception leads to
            // the cleanup below.
            bool ok = false;
            try
            {
                //calculate name forcing "" as a prefix
                TestName = GeneXusWrapper.ObjectHandler.GetAvailableNameFrom(TestGenData, "");
                // Must be set before the DTO is built, because SaveGeneratedSource and
                // PlaceGeneratedFiles both use Parent as the destination folder.
                Parent = GeneXusWrapper.FolderHandler.MirrorPathInTestsModule(TestGenData.Target);
                ProcedureDTO testDTO;
                if (TestGenData.Rest)
                {
                    testDTO = this.CreateRestTestDTO();
                    // The base URL is filled in only after the REST DTO and its SDT and data
                    // provider were built without throwing.
                    CheckDefinedAndSetDefaultBaseURL();
                }
                else
                {
                    testDTO = this.CreateUnitTestDTO();
                }
                // Saving happens before placing, because PlaceGeneratedFiles sets Parent on
                // TestGenData.Test, which exists only once this call has run.
                SaveGeneratedSource(testDTO);
                PlaceGeneratedFiles();
                ok = true;
            }
            catch (ValidationException ex)
            {
                ConsoleLog.AddErrorMessage(ex.FullMessage, true, true);
            }
            catch (System.Exception ex)
            {
                ConsoleLog.AddErrorMessage(ex.Message, true, true);
                ExceptionManager.LogException(ex);
            }
            // Deletes whatever was created before the failure; each object is checked for null,
            // since the failure may come before it exists.
            if (!ok)
            {
                if (TestGenData.DataProvider != null)
                    TestGenData.DataProvider.Delete();
                // A reused SDT belongs to another test, so only an SDT created in this run is
                // deleted.
                if (TestGenData.SDT != null && !ReusedSDT)
                    TestGenData.SDT.Delete();
                if (TestGenData.Test != null)
                    TestGenData.Test.Delete();
            }

            if (TestGenData.Rest)
                ConsoleLog.EndSectionLog(Messages.CreateRestTestSectionName, ok);
            else
                ConsoleLog.EndSectionLog(Messages.CreateUnitTestSectionName, ok);

            return ok;
        }

        /// <summary>
        /// Creates or reuses the data SDT, then creates a data provider whose output is a
        /// collection of that SDT. The same paramMaps list is passed to SDTGen and later by the
        /// caller to TestObjectGen, so both work on one list.
        /// </summary>
        void GenerateSDTAndDP(List<ParamMap> paramMaps)
        {
            KBModel Model = TestGenData.Model; 
            //Create polulated SDT and data provider
            KBObject ParentTestsFolder = FolderHandler.MirrorPathInTestsModule(TestGenData.Target);

            //Build and save SDT and data provider
            string SDTName = ObjectHandler.GetAvailableNameFrom(TestGenData, "SDT");

            SDTLevelDTO sdtRootDTO;
            // The REST variant also receives the model's EnableIntegratedSecurity value, so the
            // generated levels can depend on it.
            if (TestGenData.Rest)
                sdtRootDTO = SDTGen.GetRestSDTLevels(SDTName, TestGenData.Target, paramMaps, Model.GetPropertyValue<bool>("EnableIntegratedSecurity"));
            else
                sdtRootDTO = SDTGen.GetUnitSDTLevels(SDTName, TestGenData.Target, paramMaps);

            SDTDTO sdtDTO = new SDTDTO(SDTName,
                System.Guid.NewGuid(),
                new List<KeyValuePair<string, string>>(),
                sdtRootDTO,
                null
                );
            // This marker is what FindReusableSDT checks, so only SDTs created by this generator
            // are ever offered for reuse.
            sdtDTO.Properties.Add(new KeyValuePair<string, string>(Evvidex.GXtest.BL.Package.Properties.General.GeneratedObjectPropertyName, "true"));

            SDT existentSdt = FindReusableSDT(sdtRootDTO);
            ReusedSDT = existentSdt != null;

            // When a match exists, the new DTO is discarded and no new SDT object is created.
            TestGenData.SDT = existentSdt ?? (SDT)sdtDTO.ToKBObject(Model, ParentTestsFolder);

            string dataProviderName = ObjectHandler.GetAvailableNameFrom(TestGenData, "Data");
            // The data provider source is built from the same root levels used to build or match
            // the SDT.
            string dataProviderSource = DataPool.GetNewDataProviderSourceCode(sdtRootDTO.Levels, TestGenData, Model);


            DataProviderDTO dataProviderDTO = new DataProviderDTO(dataProviderName,
                System.Guid.NewGuid(),
                dataProviderSource,
                new List<KeyValuePair<string, string>>(),
                null
                );
            dataProviderDTO.Properties.Add(new KeyValuePair<string, string>(Evvidex.GXtest.BL.Package.Properties.General.GeneratedObjectPropertyName, "true"));

            try
            {
                TestGenData.DataProvider = (DataProvider)dataProviderDTO.ToKBObject(Model, ParentTestsFolder);
            }
            catch (ValidationException e)
            {
                // If the generated source fails validation, it is wrapped in one block comment and
                // saved again, so the object still exists for the user to fix. A second failure is
                // not caught here and reaches Generate.
                dataProviderDTO.Source = "/*" + dataProviderSource + "*/";
                TestGenData.DataProvider = (DataProvider)dataProviderDTO.ToKBObject(Model, ParentTestsFolder);
                ConsoleLog.AddWarningMessage(Messages.DPCodeCommentedCUTFO + e.FullMessage, "");
            }
            TestGenData.DataProvider.SetPropertyValue("OutputCollection", true);
            // The collection name comes from the SDT's name, so an SDT named MySDT gives
            // MySDTCollection.
            TestGenData.DataProvider.SetPropertyValue("OutputCollectionName", TestGenData.SDT.Name + "Collection");
            TestGenData.DataProvider.SetPropertyValue("OutputSDT", new DataProviderOutputReference(TestGenData.SDT));
            TestGenData.DataProvider.Save();
        }

        /// <summary>
        /// Copies the target's ObjectVisibility to the test. If validation fails, the source is
        /// commented out with StringUtils.CommentCode and saved again with a warning; a second
        /// failure propagates to Generate.
        /// </summary>
        private void SaveGeneratedSource(ProcedureDTO testDTO)
        {
            object visibilityValue = TestGenData.Target.GetPropertyValue("ObjectVisibility");
            try
            {
                TestGenData.Test = (Procedure)testDTO.ToKBObject(TestGenData.Model, Parent);
                TestGenData.Test.SetPropertyValue("ObjectVisibility", visibilityValue);
                TestGenData.Test.Save();
            }
            catch (ValidationException exc)
            {
                testDTO.Source = StringUtils.CommentCode(testDTO.Source);
                TestGenData.Test = (Procedure)testDTO.ToKBObject(TestGenData.Model, Parent);
                TestGenData.Test.SetPropertyValue("ObjectVisibility", visibilityValue);
                TestGenData.Test.Save();
                ConsoleLog.AddWarningMessage(Messages.UnitTestCodeCommentedCUTFO + exc.FullMessage, "");
            }
        }

        /// <summary>
        /// The info message depends on the reuse and REST cases. When the SDT was reused, it is
        /// reported separately and omitted from the second message.
        /// </summary>
        private void LogGenerationInfo()
        {
            if (ReusedSDT)
            {
                if (TestGenData.Rest)
                {
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateUnitTestReusedSDT, TestGenData.SDT.Name), "");
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateRestTestInfoNoSDT, TestGenData.DataProvider.Name, TestGenData.Test.Name), "");
                }
                else
                {
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateUnitTestReusedSDT, TestGenData.SDT.Name), "");
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateUnitTestInfoNoSDT, TestGenData.DataProvider.Name, TestGenData.Test.Name), "");
                }
            }
            else
            {
                if (TestGenData.Rest)
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateRestTestInfo, TestGenData.SDT.Name, TestGenData.DataProvider.Name, TestGenData.Test.Name), "");
                else
                    ConsoleLog.AddInfoMessage(string.Format(Messages.CreateUnitTestInfo, TestGenData.SDT.Name, TestGenData.DataProvider.Name, TestGenData.Test.Name), "");
            }
        }

        private void PlaceGeneratedFiles()
        {
            // DataProvider is set only when GenerateSDTAndDP ran, so a unit test for a target
            // without parameters is neither logged nor moved here.
            if (TestGenData.DataProvider != null)
            {
                LogGenerationInfo();
                // A reused SDT stays in its current folder; only a newly created one is moved next
                // to the test.
                if (!ReusedSDT)
                    TestGenData.SDT.Parent = Parent;
                TestGenData.DataProvider.Parent = Parent;
                TestGenData.Test.Parent = Parent;
            }
        }

        /// <summary>
        /// Creates a DTO with the source of the generated test for a Unit test
        /// </summary>
        /// <returns>Object DTO with the future test definition</returns>
        private ProcedureDTO CreateUnitTestDTO()
        {
            ProcedureDTO testDTO;
            // Only targets with parameters get an SDT and a data provider; otherwise the test is a
            // single call to the target with a note and no arguments.
            if (GeneXusWrapper.Helper.ObjectHasParameters(TestGenData.Target))
            {
                List<ParamMap> paramMaps = new List<ParamMap>();

                GenerateSDTAndDP(paramMaps);

                // The source starts empty and the DTO is passed by ref, so
                // TestObjectGen.CreateUnitTest can write the body or replace the DTO.
                testDTO = ProcedureDTO.CreateUnitTestDTO(TestName,
                    System.Guid.NewGuid(),
                    string.Empty,
                    "Parm();",
                    null);
                TestObjectGen.CreateUnitTest(TestGenData, paramMaps, ref testDTO);
            }
            else
            {
                string source = "/* The selected procedure has no parameters. */\n\n" +
                                    TestGenData.Target.Name + "()\n";
                testDTO = ProcedureDTO.CreateUnitTestDTO(TestName,System.Guid.NewGuid(),
                    source,
                    "Parm();",
                    null);
            }

            return testDTO;
        }

        /// <summary>
        /// Creates a DTO with the source of the generated test for a REST test
        /// </summary>
        /// <returns>Object DTO with the future test definition</returns>
        private ProcedureDTO CreateRestTestDTO()
        {
            // REST tests always build an SDT and a data provider, whether or not the target has
            // parameters.
            List<ParamMap> paramMaps = new List<ParamMap>();
            GenerateSDTAndDP(paramMaps);

            // The REST test takes the REST settings SDT as an input parameter, named by
            // Constants.RestSettingsSDTName.
            ProcedureDTO testDTO = ProcedureDTO.CreateRestTestDTO(TestName,
                System.Guid.NewGuid(),
                string.Empty,
                $"Parm(in:&{Constants.RestSettingsSDTName});",
                null);

            TestObjectGen.CreateRestTest(TestGenData, paramMaps, ref testDTO);

            return testDTO;
        }

        /// <summary>
        /// Writes a base URL only when the target model's REST base URL property is null or empty;
        /// an existing value is never overwritten.
        /// </summary>
        private void CheckDefinedAndSetDefaultBaseURL()
        {
            if (string.IsNullOrEmpty(TestGenData.Model.Environment.TargetModel.GetPropertyValue<string>(Evvidex.GXtest.BL.Package.Properties.Rest.RESTBaseURLPropertyName)))
            {
                string baseURL = GeneXusWrapper.Helper.GetRestBaseURL(TestGenData.Model.Environment.TargetModel);
                TestGenData.Model.Environment.TargetModel.SetPropertyValue(Evvidex.GXtest.BL.Package.Properties.Rest.RESTBaseURLPropertyName, baseURL);
                ConsoleLog.AddInfoMessage(string.Format(Messages.RestBaseURLSetAuto, baseURL), "");
            }
        }

        /// <summary>
        /// Finds an existing SDT that can be reused in the generated unit test/REST method test.
        /// </summary>
        /// <param name="root">Root for the SDT to create for the generation. This is used to find an SDT that can be reused as the one that would be created for this unit test.</param>
        /// <returns>Found SDT to reuse. If null, it means a new one can't be reused and must be created.</returns>
        private SDT FindReusableSDT(SDTLevelDTO root)
        {
            // Collects distinct SDT type names from the variables of the nodes directly under the
            // target in the call tree; each name is checked only once.
            List<string> sdtNames = new List<string>();
            CallTreeGetter callTreeGetter = new CallTreeGetter(TestGenData.Model, (KBObject x) =>
            {//While it is defined that SDTs are always exported when a Universal Unit test is exported, this must exclude unit tests because the call can be very large.
                return TestObjectsHelper.IsATest(x);
            });
            // Depth 1 limits the search to direct neighbours of the target, with
            // TestObjectsHelper.IsATest passed as the tree filter.
            TreeNode<KBObject> callersTree = callTreeGetter.GetCallTree(TestGenData.Target, true, 1);
            foreach (TreeNode<KBObject> node in callersTree.Children)
            {
                foreach (Variable variable in (node.Item as Procedure).Variables.Variables)
                {
                    if (variable.Type == eDBType.GX_SDT)
                    {
                        string dataType = variable.GetPropertyValueString("DataTypeString");
                        if (!sdtNames.Contains(dataType))
                            sdtNames.Add(dataType);
                    }
                }
            }

            foreach (string sdtName in sdtNames)
            {
                SDT sdt = (SDT)ObjectHandler.GetObject(TestGenData.Model, "SDT", sdtName);
                // Skips names that resolve to no SDT and SDTs without the generated-object marker.
                if (sdt != null && ((bool)sdt.GetPropertyValue(Evvidex.GXtest.BL.Package.Properties.General.GeneratedObjectPropertyName)))
                {
                    Artech.Genexus.Common.Parts.SDT.SDTLevel existingRoot = sdt.SDTStructure.Root;
                    // An SDT matches only if its root has the same number of items and each item
                    // matches the new level at the same position.
                    if (existingRoot.Items.Count == root.Levels.Count)
                    {
                        int i = 0;
                        foreach (IStructureItem element in existingRoot.Items)
                        {
                            // Any mismatch breaks out early, leaving i below the item count. For
                            // example, with 3 items and a mismatch at the second, i stays 1 and
                            // the candidate is rejected.
                            if (element.Name != root.Levels[i].Name)
                                break;
                            // Items that are not SDTItem, such as nested levels, are compared by
                            // name only.
                            if (element is Artech.Genexus.Common.Parts.SDT.SDTItem item)
                            {
                                if (item.Type != root.Levels[i].Type || item.IsCollection != root.Levels[i].IsCollection || item.Length != root.Levels[i].Length || item.Decimals != root.Levels[i].Decimals)
                                    break;
                                if (item.Signed != root.Levels[i].Signed)
                                    break;
                            }
                            i++;
                        }
                        if (i == existingRoot.Items.Count)
                        {
                            // The first match in discovery order wins and is also stored in
                            // TestGenData.SDT.
                            TestGenData.SDT = sdt;
                            return sdt;
                        }
                    }
                }
            }
            // Null tells GenerateSDTAndDP to create a new SDT from the DTO.
            return null;
        }
    }
}
