/*
 * Collects everything a test run needs: the design and target models, an operation context, name
 * sets for unit tests, web tests and setup/teardown objects, a list of SD tests, and the runner's
 * RunnerExecData. Constructors that take a TestsSelection fill the name sets from the selection
 * and from the tests and setup/teardown objects of each resolved suite. The JSON-file constructor
 * converts an older runner data file instead. RunnerNeeded and ThereIsSomethingToBuild are
 * computed from the sizes of these collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Evvidex.GXtest.BL.GXObjects;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.BL.License;
using System.Linq;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework;

namespace Evvidex.GXtest.BL.Tests
{
    public class ExecutionData
    {
        public OperationContext OperationContext { get; set; }
        public KBModel DesignModel { get; set; }
        public KBModel TargetModel { get; set; }

        /// <summary>
        /// This is a property that was used in version 3.
        /// Since version 4 this property is related to the RunnerExecData. For this reason it was modified.
        /// </summary>
        public bool RunnerNeeded => TeardownAndSetupObjectsNames?.Count + UnitTestsNames?.Count + WebTestsNames?.Count + RunnerExecData.Suites?.Count > 0;

        /// <summary>
        /// The Count values are nullable through ?., so a null SDTests makes the comparison false
        /// rather than throwing. For example, with nothing for the runner and two SD tests, the
        /// result is true.
        /// </summary>
        public bool ThereIsSomethingToBuild => RunnerNeeded || (SDTests?.Count) > 0;

        public HashSet<EntityKey> KeysForRunner { get; set; } = new HashSet<EntityKey>();

        /// <summary>
        /// The setter is private. Names come only from suite setup and teardown objects, and the
        /// set keeps an object shared by several suites only once.
        /// </summary>
        public HashSet<string> TeardownAndSetupObjectsNames { get; private set; } = new HashSet<string>();

        public HashSet<string> UnitTestsNames { get; set; } = new HashSet<string>();

        public HashSet<string> WebTestsNames { get; set; } = new HashSet<string>();

        public List<string> SDTests { get; set; } = new List<string>();

        public RunnerExecData RunnerExecData { get; set; } = new RunnerExecData();

        /// <summary>
        /// Constructor for default operation.
        /// </summary>
        /// <param name="context">OperationContext to control operation execution.</param>
        /// <param name="design">Design model for content validation.</param>
        public ExecutionData(OperationContext context, KBModel design)
        {
            // Both arguments are required. The target model is read from the design model's
            // environment, and no test names are loaded, so every collection starts empty.
            if (context == null || design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }

            this.OperationContext = context;
            this.DesignModel = design;
            this.TargetModel = design.Environment.TargetModel;
        }

        /// <summary>
        /// Performs no null checks and creates its own OperationContext from the design model
        /// before loading the selection.
        /// </summary>
        public ExecutionData(KBModel design, TestsSelection testsSelection)
        {
            this.DesignModel = design;
            this.TargetModel = design.Environment.TargetModel;
            this.OperationContext = new OperationContext(design);
            LoadFromTestsSelection(testsSelection);
        }

        /// <summary>
        /// The unit and web name sets and the SD list are the selection's own instances, not
        /// copies, so names added below also appear in testsSelection. Only UNIT and WEB tests from
        /// each suite are added; other test types are ignored. Non-empty setup and teardown object
        /// names go into their own set.
        /// </summary>
        private void LoadFromTestsSelection(TestsSelection testsSelection)
        {
            this.UnitTestsNames = testsSelection.UnitTestsNames;
            this.WebTestsNames = testsSelection.WebTestsNames;
            this.SDTests = testsSelection.SD;
            // Must run before the loop, because this constructor resolves the selection's suites
            // against the design model and fills Suites.
            this.RunnerExecData = new RunnerExecData(DesignModel, testsSelection);
            foreach (Suite suite in RunnerExecData.Suites)
            {
                foreach (Test test in suite.Tests)
                {
                    switch (test.TestType)
                    {
                        case TestType.UNIT:
                            this.UnitTestsNames.Add(test.Name);
                            break;
                        case TestType.WEB:
                            this.WebTestsNames.Add(test.Name);
                            break;
                    }
                }

                if (!string.IsNullOrEmpty(suite.SetUpObjectName))
                {
                    this.TeardownAndSetupObjectsNames.Add(suite.SetUpObjectName);
                }

                if (!string.IsNullOrEmpty(suite.TearDownObjectName))
                {
                    this.TeardownAndSetupObjectsNames.Add(suite.TearDownObjectName);
                }
            }
        }

        /// <summary>
        /// Constructor for multiple model GeneXus operation.
        /// </summary>
        /// <param name="context">OperationContext to control operation execution.</param>
        /// <param name="design">Design model for content validation.</param>
        /// <param name="target">Target model for content validation.</param>
        public ExecutionData(OperationContext context, KBModel design, KBModel target, TestsSelection testsSelection)
        {
            // All three models and the context are required. Here the target model is taken from
            // the caller instead of from the design's environment.
            if (context == null || design == null || target == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }

            this.OperationContext = context;
            this.DesignModel = design;
            this.TargetModel = target;

            LoadFromTestsSelection(testsSelection);
        }

        /// <summary>
        /// Like the multi-model constructor, except that the target model comes from the design
        /// model's environment.
        /// </summary>
        public ExecutionData(OperationContext context, KBModel design, TestsSelection testsSelection)
        {
            if (context == null || design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.ContextDesignTargetNull);
            }

            this.OperationContext = context;
            this.DesignModel = design;
            this.TargetModel = design.Environment.TargetModel;

            LoadFromTestsSelection(testsSelection);
        }

        /// <summary>
        /// Only the design model is required. The operation context is created from it and no tests
        /// are loaded.
        /// </summary>
        public ExecutionData(KBModel design)
        {
            if (design == null)
            {
                throw new InvalidOperationException(UntranslatedMsgs.DesignModelNull);
            }

            this.OperationContext = new OperationContext(design);
            this.DesignModel = design;
            this.TargetModel = design.Environment.TargetModel;
        }

        /// <summary>
        /// Constructor for old execution data JSON file loading.
        /// </summary>
        /// <param name="context">OperationContext to control operation execution.</param>
        /// <param name="design">Design model for content validation.</param>
        /// <param name="jsonFile">Path to execution data JSON file, it's needed for backwards compatibility.</param>
        /// <remarks>This construtctor builds an execution data Object from JSON file (old execution data version).</remarks>
        public ExecutionData(OperationContext context, KBModel design, string jsonFile)
        {
            // Unlike the other constructors, context may be null here.
            this.DesignModel = design ?? throw new InvalidOperationException(UntranslatedMsgs.DesignModelNull);
            this.OperationContext = context;
            this.TargetModel = design.Environment.TargetModel;

            // A null, empty or missing file path is logged and then thrown as a general Exception
            // carrying the same message.
            if (!string.IsNullOrEmpty(jsonFile) && File.Exists(jsonFile))
            {
                var oldData = OldRunnerData.LoadFromFile(jsonFile, design);
                string loggingPath = design.KB.Location;
                this.RunnerExecData = oldData.ToNewRunnerExecData(loggingPath, true);
                // Only the converted Tests list is scanned, so TeardownAndSetupObjectsNames stays
                // empty for data loaded from a file.
                foreach (var test in RunnerExecData.Tests)
                {
                    switch (test.TestType)
                    {
                        case TestType.UNIT:
                            this.UnitTestsNames.Add(test.Name);
                            break;
                        case TestType.WEB:
                            this.WebTestsNames.Add(test.Name);
                            break;
                    }
                }
            }
            else
            {
                string errorMessage = string.Format(Messages.FileNotFound, jsonFile);
                ConsoleLog.AddErrorMessage(errorMessage, false);
                throw new Exception(errorMessage);
            }
        }
    }
}
