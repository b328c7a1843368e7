namespace Evvidex.GXtest.Common {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Messages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Messages() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Evvidex.GXtest.Common.Messages", typeof(Messages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActionFailedCheckKBOject {
            get {
                return ResourceManager.GetString("ActionFailedCheckKBOject", resourceCulture);
            }
        }
        
        public static string AllureExportSuccess {
            get {
                return ResourceManager.GetString("AllureExportSuccess", resourceCulture);
            }
        }
        
        public static string AnotherBuildRunning {
            get {
                return ResourceManager.GetString("AnotherBuildRunning", resourceCulture);
            }
        }
        
        public static string ArgumentsLabel {
            get {
                return ResourceManager.GetString("ArgumentsLabel", resourceCulture);
            }
        }
        
        public static string Assertion {
            get {
                return ResourceManager.GetString("Assertion", resourceCulture);
            }
        }
        
        public static string AssertionsExecuted {
            get {
                return ResourceManager.GetString("AssertionsExecuted", resourceCulture);
            }
        }
        
        public static string AssertionsResult {
            get {
                return ResourceManager.GetString("AssertionsResult", resourceCulture);
            }
        }
        
        public static string BaseURLDescr {
            get {
                return ResourceManager.GetString("BaseURLDescr", resourceCulture);
            }
        }
        
        public static string BaseURLLabel {
            get {
                return ResourceManager.GetString("BaseURLLabel", resourceCulture);
            }
        }
        
        public static string Browser {
            get {
                return ResourceManager.GetString("Browser", resourceCulture);
            }
        }
        
        public static string Build {
            get {
                return ResourceManager.GetString("Build", resourceCulture);
            }
        }
        
        public static string BuildModeNotMSBuild {
            get {
                return ResourceManager.GetString("BuildModeNotMSBuild", resourceCulture);
            }
        }
        
        public static string Cancelled {
            get {
                return ResourceManager.GetString("Cancelled", resourceCulture);
            }
        }
        
        public static string CartesianProductStarted {
            get {
                return ResourceManager.GetString("CartesianProductStarted", resourceCulture);
            }
        }
        
        public static string CategoryTest {
            get {
                return ResourceManager.GetString("CategoryTest", resourceCulture);
            }
        }
        
        public static string ChromeNotInstalledForRecorder {
            get {
                return ResourceManager.GetString("ChromeNotInstalledForRecorder", resourceCulture);
            }
        }
        
        public static string CleanTestsReferencesError {
            get {
                return ResourceManager.GetString("CleanTestsReferencesError", resourceCulture);
            }
        }
        
        public static string ClickToExpand {
            get {
                return ResourceManager.GetString("ClickToExpand", resourceCulture);
            }
        }
        
        public static string ClickToViewExecDetails {
            get {
                return ResourceManager.GetString("ClickToViewExecDetails", resourceCulture);
            }
        }
        
        public static string ClickToViewMoreDetails {
            get {
                return ResourceManager.GetString("ClickToViewMoreDetails", resourceCulture);
            }
        }
        
        public static string Command {
            get {
                return ResourceManager.GetString("Command", resourceCulture);
            }
        }
        
        public static string CommandsResult {
            get {
                return ResourceManager.GetString("CommandsResult", resourceCulture);
            }
        }
        
        public static string CompareResultTask {
            get {
                return ResourceManager.GetString("CompareResultTask", resourceCulture);
            }
        }
        
        public static string ContinueOnError {
            get {
                return ResourceManager.GetString("ContinueOnError", resourceCulture);
            }
        }
        
        public static string ContinueOnErrorSuitePropDescription {
            get {
                return ResourceManager.GetString("ContinueOnErrorSuitePropDescription", resourceCulture);
            }
        }
        
        public static string ContinueOnErrorTestPropDescription {
            get {
                return ResourceManager.GetString("ContinueOnErrorTestPropDescription", resourceCulture);
            }
        }
        
        public static string CouldNotSetRunnerAsMain {
            get {
                return ResourceManager.GetString("CouldNotSetRunnerAsMain", resourceCulture);
            }
        }
        
        public static string CouldNotSetRunnerAsNoMain {
            get {
                return ResourceManager.GetString("CouldNotSetRunnerAsNoMain", resourceCulture);
            }
        }
        
        public static string Count {
            get {
                return ResourceManager.GetString("Count", resourceCulture);
            }
        }
        
        public static string Coverage {
            get {
                return ResourceManager.GetString("Coverage", resourceCulture);
            }
        }
        
        public static string CreateRestTestInfo {
            get {
                return ResourceManager.GetString("CreateRestTestInfo", resourceCulture);
            }
        }
        
        public static string CreateRestTestInfoNoSDT {
            get {
                return ResourceManager.GetString("CreateRestTestInfoNoSDT", resourceCulture);
            }
        }
        
        public static string CreateRestTestSectionName {
            get {
                return ResourceManager.GetString("CreateRestTestSectionName", resourceCulture);
            }
        }
        
        public static string CreateSDTFieldFailed {
            get {
                return ResourceManager.GetString("CreateSDTFieldFailed", resourceCulture);
            }
        }
        
        public static string CreateUnitTestInfo {
            get {
                return ResourceManager.GetString("CreateUnitTestInfo", resourceCulture);
            }
        }
        
        public static string CreateUnitTestInfoNoSDT {
            get {
                return ResourceManager.GetString("CreateUnitTestInfoNoSDT", resourceCulture);
            }
        }
        
        public static string CreateUnitTestReusedSDT {
            get {
                return ResourceManager.GetString("CreateUnitTestReusedSDT", resourceCulture);
            }
        }
        
        public static string CreateUnitTestSectionName {
            get {
                return ResourceManager.GetString("CreateUnitTestSectionName", resourceCulture);
            }
        }
        
        public static string CreateUnitTestTask {
            get {
                return ResourceManager.GetString("CreateUnitTestTask", resourceCulture);
            }
        }
        
        public static string CreateWebUITestSectionName {
            get {
                return ResourceManager.GetString("CreateWebUITestSectionName", resourceCulture);
            }
        }
        
        public static string CreatingEmptyUnitTest {
            get {
                return ResourceManager.GetString("CreatingEmptyUnitTest", resourceCulture);
            }
        }
        
        public static string CreatingUnitTestFor {
            get {
                return ResourceManager.GetString("CreatingUnitTestFor", resourceCulture);
            }
        }
        
        public static string CUTFODomainEnumNoValue {
            get {
                return ResourceManager.GetString("CUTFODomainEnumNoValue", resourceCulture);
            }
        }
        
        public static string CUTFOSDTSubstructureNotFound {
            get {
                return ResourceManager.GetString("CUTFOSDTSubstructureNotFound", resourceCulture);
            }
        }
        
        public static string CvgDataFileSavedIn {
            get {
                return ResourceManager.GetString("CvgDataFileSavedIn", resourceCulture);
            }
        }
        
        public static string DataProviderHasNoSDTOutput {
            get {
                return ResourceManager.GetString("DataProviderHasNoSDTOutput", resourceCulture);
            }
        }
        
        public static string DataSetsCountDescr {
            get {
                return ResourceManager.GetString("DataSetsCountDescr", resourceCulture);
            }
        }
        
        public static string DefaultBrowserDescr {
            get {
                return ResourceManager.GetString("DefaultBrowserDescr", resourceCulture);
            }
        }
        
        public static string DeleteTestsObjectsError {
            get {
                return ResourceManager.GetString("DeleteTestsObjectsError", resourceCulture);
            }
        }
        
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        public static string DirNotFoundTryingCreation {
            get {
                return ResourceManager.GetString("DirNotFoundTryingCreation", resourceCulture);
            }
        }
        
        public static string DomainTestValuesPropertyDescription {
            get {
                return ResourceManager.GetString("DomainTestValuesPropertyDescription", resourceCulture);
            }
        }
        
        public static string DPCodeCommentedCUTFO {
            get {
                return ResourceManager.GetString("DPCodeCommentedCUTFO", resourceCulture);
            }
        }
        
        public static string Elapsed {
            get {
                return ResourceManager.GetString("Elapsed", resourceCulture);
            }
        }
        
        public static string ElapsedTime {
            get {
                return ResourceManager.GetString("ElapsedTime", resourceCulture);
            }
        }
        
        public static string EmptyCredentials {
            get {
                return ResourceManager.GetString("EmptyCredentials", resourceCulture);
            }
        }
        
        public static string EmptyDirSetDefault {
            get {
                return ResourceManager.GetString("EmptyDirSetDefault", resourceCulture);
            }
        }
        
        public static string End {
            get {
                return ResourceManager.GetString("End", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorDeletingOldFiles {
            get {
                return ResourceManager.GetString("ErrorDeletingOldFiles", resourceCulture);
            }
        }
        
        public static string ErrorReadingResultsFile {
            get {
                return ResourceManager.GetString("ErrorReadingResultsFile", resourceCulture);
            }
        }
        
        public static string ErrorStack {
            get {
                return ResourceManager.GetString("ErrorStack", resourceCulture);
            }
        }
        
        public static string Exception {
            get {
                return ResourceManager.GetString("Exception", resourceCulture);
            }
        }
        
        public static string ExceptionOccurred {
            get {
                return ResourceManager.GetString("ExceptionOccurred", resourceCulture);
            }
        }
        
        public static string ExecDataFilePathCannotBeEmpty {
            get {
                return ResourceManager.GetString("ExecDataFilePathCannotBeEmpty", resourceCulture);
            }
        }
        
        public static string ExecutionDetail {
            get {
                return ResourceManager.GetString("ExecutionDetail", resourceCulture);
            }
        }
        
        public static string ExecutionReportFail {
            get {
                return ResourceManager.GetString("ExecutionReportFail", resourceCulture);
            }
        }
        
        public static string ExecutionReportOK {
            get {
                return ResourceManager.GetString("ExecutionReportOK", resourceCulture);
            }
        }
        
        public static string ExecutionResults {
            get {
                return ResourceManager.GetString("ExecutionResults", resourceCulture);
            }
        }
        
        public static string ExecutionSettings {
            get {
                return ResourceManager.GetString("ExecutionSettings", resourceCulture);
            }
        }
        
        public static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }
        
        public static string ExportAllureTask {
            get {
                return ResourceManager.GetString("ExportAllureTask", resourceCulture);
            }
        }
        
        public static string ExportHTMLTask {
            get {
                return ResourceManager.GetString("ExportHTMLTask", resourceCulture);
            }
        }
        
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        public static string FieldTestCaseIdNotFound {
            get {
                return ResourceManager.GetString("FieldTestCaseIdNotFound", resourceCulture);
            }
        }
        
        public static string FileLoadFailed {
            get {
                return ResourceManager.GetString("FileLoadFailed", resourceCulture);
            }
        }
        
        public static string FileLoadSuccess {
            get {
                return ResourceManager.GetString("FileLoadSuccess", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FilesBeingCompared {
            get {
                return ResourceManager.GetString("FilesBeingCompared", resourceCulture);
            }
        }
        
        public static string FileUploadBasePathDescr {
            get {
                return ResourceManager.GetString("FileUploadBasePathDescr", resourceCulture);
            }
        }
        
        public static string FileUploadBasePathLabel {
            get {
                return ResourceManager.GetString("FileUploadBasePathLabel", resourceCulture);
            }
        }
        
        public static string FileXUpdated {
            get {
                return ResourceManager.GetString("FileXUpdated", resourceCulture);
            }
        }
        
        public static string FullScreenshotPropDescr {
            get {
                return ResourceManager.GetString("FullScreenshotPropDescr", resourceCulture);
            }
        }
        
        public static string GeneratingAllProdCombs {
            get {
                return ResourceManager.GetString("GeneratingAllProdCombs", resourceCulture);
            }
        }
        
        public static string GeneratingXTestCases {
            get {
                return ResourceManager.GetString("GeneratingXTestCases", resourceCulture);
            }
        }
        
        public static string GenerationAlgorithmDescr {
            get {
                return ResourceManager.GetString("GenerationAlgorithmDescr", resourceCulture);
            }
        }
        
        public static string GenerationFinishedXTestCasesGenerated {
            get {
                return ResourceManager.GetString("GenerationFinishedXTestCasesGenerated", resourceCulture);
            }
        }
        
        public static string GeneratorTypeNotSupported {
            get {
                return ResourceManager.GetString("GeneratorTypeNotSupported", resourceCulture);
            }
        }
        
        public static string GeneratorTypeNotSupportedForDataMocking {
            get {
                return ResourceManager.GetString("GeneratorTypeNotSupportedForDataMocking", resourceCulture);
            }
        }
        
        public static string GetObjectFromListWrongFormat {
            get {
                return ResourceManager.GetString("GetObjectFromListWrongFormat", resourceCulture);
            }
        }
        
        public static string GivenFilePathIncorrect {
            get {
                return ResourceManager.GetString("GivenFilePathIncorrect", resourceCulture);
            }
        }
        
        public static string GlobalExecNameTitle {
            get {
                return ResourceManager.GetString("GlobalExecNameTitle", resourceCulture);
            }
        }
        
        public static string GXtestExecReport {
            get {
                return ResourceManager.GetString("GXtestExecReport", resourceCulture);
            }
        }
        
        public static string GXtestModuleInstalled {
            get {
                return ResourceManager.GetString("GXtestModuleInstalled", resourceCulture);
            }
        }
        
        public static string GXtestModuleNotFound {
            get {
                return ResourceManager.GetString("GXtestModuleNotFound", resourceCulture);
            }
        }
        
        public static string GXtestVersionsString {
            get {
                return ResourceManager.GetString("GXtestVersionsString", resourceCulture);
            }
        }
        
        public static string Hs {
            get {
                return ResourceManager.GetString("Hs", resourceCulture);
            }
        }
        
        public static string Html {
            get {
                return ResourceManager.GetString("Html", resourceCulture);
            }
        }
        
        public static string HTMLExportSuccess {
            get {
                return ResourceManager.GetString("HTMLExportSuccess", resourceCulture);
            }
        }
        
        public static string HTMLModeLabel {
            get {
                return ResourceManager.GetString("HTMLModeLabel", resourceCulture);
            }
        }
        
        public static string HTMLSaveModePropDescr {
            get {
                return ResourceManager.GetString("HTMLSaveModePropDescr", resourceCulture);
            }
        }
        
        public static string IgnoreForCoveragePropDescr {
            get {
                return ResourceManager.GetString("IgnoreForCoveragePropDescr", resourceCulture);
            }
        }
        
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        public static string InOneSuiteXTests {
            get {
                return ResourceManager.GetString("InOneSuiteXTests", resourceCulture);
            }
        }
        
        public static string InstallingGXtestModule {
            get {
                return ResourceManager.GetString("InstallingGXtestModule", resourceCulture);
            }
        }
        
        public static string InvalidCodeReceived {
            get {
                return ResourceManager.GetString("InvalidCodeReceived", resourceCulture);
            }
        }
        
        public static string InvalidFile {
            get {
                return ResourceManager.GetString("InvalidFile", resourceCulture);
            }
        }
        
        public static string InvalidTypeArgTaskExceptionMsg {
            get {
                return ResourceManager.GetString("InvalidTypeArgTaskExceptionMsg", resourceCulture);
            }
        }
        
        public static string InvalidValueForEnum {
            get {
                return ResourceManager.GetString("InvalidValueForEnum", resourceCulture);
            }
        }
        
        public static string InXSuites {
            get {
                return ResourceManager.GetString("InXSuites", resourceCulture);
            }
        }
        
        public static string InXSuitesOneTest {
            get {
                return ResourceManager.GetString("InXSuitesOneTest", resourceCulture);
            }
        }
        
        public static string InXSuitesYTests {
            get {
                return ResourceManager.GetString("InXSuitesYTests", resourceCulture);
            }
        }
        
        public static string IsMockingEnabledPropDescr {
            get {
                return ResourceManager.GetString("IsMockingEnabledPropDescr", resourceCulture);
            }
        }
        
        public static string IsNotATest {
            get {
                return ResourceManager.GetString("IsNotATest", resourceCulture);
            }
        }
        
        public static string IterationsDescription {
            get {
                return ResourceManager.GetString("IterationsDescription", resourceCulture);
            }
        }
        
        public static string JUnitExportSuccess {
            get {
                return ResourceManager.GetString("JUnitExportSuccess", resourceCulture);
            }
        }
        
        public static string JUnitExportTestsTask {
            get {
                return ResourceManager.GetString("JUnitExportTestsTask", resourceCulture);
            }
        }
        
        public static string KBObjectNotFound {
            get {
                return ResourceManager.GetString("KBObjectNotFound", resourceCulture);
            }
        }
        
        public static string LessThan1Sec {
            get {
                return ResourceManager.GetString("LessThan1Sec", resourceCulture);
            }
        }
        
        public static string LicenseError {
            get {
                return ResourceManager.GetString("LicenseError", resourceCulture);
            }
        }
        
        public static string LinkedDPNotFound {
            get {
                return ResourceManager.GetString("LinkedDPNotFound", resourceCulture);
            }
        }
        
        public static string MainTestsEnded {
            get {
                return ResourceManager.GetString("MainTestsEnded", resourceCulture);
            }
        }
        
        public static string MainTestsStarted {
            get {
                return ResourceManager.GetString("MainTestsStarted", resourceCulture);
            }
        }
        
        public static string MeasureTestsCoverageTaskName {
            get {
                return ResourceManager.GetString("MeasureTestsCoverageTaskName", resourceCulture);
            }
        }
        
        public static string Mins {
            get {
                return ResourceManager.GetString("Mins", resourceCulture);
            }
        }
        
        public static string MissingParamsCreateUnitTestTask {
            get {
                return ResourceManager.GetString("MissingParamsCreateUnitTestTask", resourceCulture);
            }
        }
        
        public static string MockFileCreated {
            get {
                return ResourceManager.GetString("MockFileCreated", resourceCulture);
            }
        }
        
        public static string MockFilePropDescr {
            get {
                return ResourceManager.GetString("MockFilePropDescr", resourceCulture);
            }
        }
        
        public static string MockFileUpdated {
            get {
                return ResourceManager.GetString("MockFileUpdated", resourceCulture);
            }
        }
        
        public static string MockingDataFileSavedOn {
            get {
                return ResourceManager.GetString("MockingDataFileSavedOn", resourceCulture);
            }
        }
        
        public static string MockNotRecorded {
            get {
                return ResourceManager.GetString("MockNotRecorded", resourceCulture);
            }
        }
        
        public static string MockPropDescr {
            get {
                return ResourceManager.GetString("MockPropDescr", resourceCulture);
            }
        }
        
        public static string Ms {
            get {
                return ResourceManager.GetString("Ms", resourceCulture);
            }
        }
        
        public static string MultipleTestCaseIdFound {
            get {
                return ResourceManager.GetString("MultipleTestCaseIdFound", resourceCulture);
            }
        }
        
        public static string NewerKBtestingVersionthanGenexusVersion {
            get {
                return ResourceManager.GetString("NewerKBtestingVersionthanGenexusVersion", resourceCulture);
            }
        }
        
        public static string NoAssertionsSelected {
            get {
                return ResourceManager.GetString("NoAssertionsSelected", resourceCulture);
            }
        }
        
        public static string NoAssertsExec {
            get {
                return ResourceManager.GetString("NoAssertsExec", resourceCulture);
            }
        }
        
        public static string NoBuild {
            get {
                return ResourceManager.GetString("NoBuild", resourceCulture);
            }
        }
        
        public static string NoDBActivity {
            get {
                return ResourceManager.GetString("NoDBActivity", resourceCulture);
            }
        }
        
        public static string NoFileDueNoQueries {
            get {
                return ResourceManager.GetString("NoFileDueNoQueries", resourceCulture);
            }
        }
        
        public static string NoMainsFound {
            get {
                return ResourceManager.GetString("NoMainsFound", resourceCulture);
            }
        }
        
        public static string NoServerLinked {
            get {
                return ResourceManager.GetString("NoServerLinked", resourceCulture);
            }
        }
        
        public static string NoStepsRanMessage {
            get {
                return ResourceManager.GetString("NoStepsRanMessage", resourceCulture);
            }
        }
        
        public static string NoTestCaseIdFoundInDP {
            get {
                return ResourceManager.GetString("NoTestCaseIdFoundInDP", resourceCulture);
            }
        }
        
        public static string NoTests {
            get {
                return ResourceManager.GetString("NoTests", resourceCulture);
            }
        }
        
        public static string NoTestsExec {
            get {
                return ResourceManager.GetString("NoTestsExec", resourceCulture);
            }
        }
        
        public static string NoTestsRunMade {
            get {
                return ResourceManager.GetString("NoTestsRunMade", resourceCulture);
            }
        }
        
        public static string NoTestsToRun {
            get {
                return ResourceManager.GetString("NoTestsToRun", resourceCulture);
            }
        }
        
        public static string NoTestToRun {
            get {
                return ResourceManager.GetString("NoTestToRun", resourceCulture);
            }
        }
        
        public static string NotExecuted {
            get {
                return ResourceManager.GetString("NotExecuted", resourceCulture);
            }
        }
        
        public static string NothingToExport {
            get {
                return ResourceManager.GetString("NothingToExport", resourceCulture);
            }
        }
        
        public static string ObjectNameLengthError {
            get {
                return ResourceManager.GetString("ObjectNameLengthError", resourceCulture);
            }
        }
        
        public static string ObjectNotUnitTestable {
            get {
                return ResourceManager.GetString("ObjectNotUnitTestable", resourceCulture);
            }
        }
        
        public static string ObjectTypeNameNotFound {
            get {
                return ResourceManager.GetString("ObjectTypeNameNotFound", resourceCulture);
            }
        }
        
        public static string ObjectWithoutParams {
            get {
                return ResourceManager.GetString("ObjectWithoutParams", resourceCulture);
            }
        }
        
        public static string Obtained {
            get {
                return ResourceManager.GetString("Obtained", resourceCulture);
            }
        }
        
        public static string OnlyCreateUTestsForAvailable {
            get {
                return ResourceManager.GetString("OnlyCreateUTestsForAvailable", resourceCulture);
            }
        }
        
        public static string OpenKBFirst {
            get {
                return ResourceManager.GetString("OpenKBFirst", resourceCulture);
            }
        }
        
        public static string PairWiseStarted {
            get {
                return ResourceManager.GetString("PairWiseStarted", resourceCulture);
            }
        }
        
        public static string ParameterAsumedAsNumeric {
            get {
                return ResourceManager.GetString("ParameterAsumedAsNumeric", resourceCulture);
            }
        }
        
        public static string ParameterOnSelectedObjectVariableError {
            get {
                return ResourceManager.GetString("ParameterOnSelectedObjectVariableError", resourceCulture);
            }
        }
        
        public static string ParameterTypeNotSupported {
            get {
                return ResourceManager.GetString("ParameterTypeNotSupported", resourceCulture);
            }
        }
        
        public static string ParameterValuesSourceDescr {
            get {
                return ResourceManager.GetString("ParameterValuesSourceDescr", resourceCulture);
            }
        }
        
        public static string ParseUseMockValueError {
            get {
                return ResourceManager.GetString("ParseUseMockValueError", resourceCulture);
            }
        }
        
        public static string Passed {
            get {
                return ResourceManager.GetString("Passed", resourceCulture);
            }
        }
        
        public static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }
        
        public static string PlatformNotSupported {
            get {
                return ResourceManager.GetString("PlatformNotSupported", resourceCulture);
            }
        }
        
        public static string ProcNotFound {
            get {
                return ResourceManager.GetString("ProcNotFound", resourceCulture);
            }
        }
        
        public static string QueriesRecorded {
            get {
                return ResourceManager.GetString("QueriesRecorded", resourceCulture);
            }
        }
        
        public static string RandomCombStarted {
            get {
                return ResourceManager.GetString("RandomCombStarted", resourceCulture);
            }
        }
        
        public static string RanTests {
            get {
                return ResourceManager.GetString("RanTests", resourceCulture);
            }
        }
        
        public static string Rebuild {
            get {
                return ResourceManager.GetString("Rebuild", resourceCulture);
            }
        }
        
        public static string RecordMockingDataTask {
            get {
                return ResourceManager.GetString("RecordMockingDataTask", resourceCulture);
            }
        }
        
        public static string RestBaseURLDescr {
            get {
                return ResourceManager.GetString("RestBaseURLDescr", resourceCulture);
            }
        }
        
        public static string RestBaseURLSetAuto {
            get {
                return ResourceManager.GetString("RestBaseURLSetAuto", resourceCulture);
            }
        }
        
        public static string RestSettingsLabel {
            get {
                return ResourceManager.GetString("RestSettingsLabel", resourceCulture);
            }
        }
        
        public static string RestTest {
            get {
                return ResourceManager.GetString("RestTest", resourceCulture);
            }
        }
        
        public static string RestTestExecDetails {
            get {
                return ResourceManager.GetString("RestTestExecDetails", resourceCulture);
            }
        }
        
        public static string RestTestHelpStr {
            get {
                return ResourceManager.GetString("RestTestHelpStr", resourceCulture);
            }
        }
        
        public static string Result {
            get {
                return ResourceManager.GetString("Result", resourceCulture);
            }
        }
        
        public static string ResultFailedExceptionOccurred {
            get {
                return ResourceManager.GetString("ResultFailedExceptionOccurred", resourceCulture);
            }
        }
        
        public static string RetriedXtimes {
            get {
                return ResourceManager.GetString("RetriedXtimes", resourceCulture);
            }
        }
        
        public static string Retries {
            get {
                return ResourceManager.GetString("Retries", resourceCulture);
            }
        }
        
        public static string RetriesOnErrorSuitePropDescription {
            get {
                return ResourceManager.GetString("RetriesOnErrorSuitePropDescription", resourceCulture);
            }
        }
        
        public static string RetriesOnErrorTestPropDescription {
            get {
                return ResourceManager.GetString("RetriesOnErrorTestPropDescription", resourceCulture);
            }
        }
        
        public static string RunTestAfterBuildDescr {
            get {
                return ResourceManager.GetString("RunTestAfterBuildDescr", resourceCulture);
            }
        }
        
        public static string RunTestsListTask {
            get {
                return ResourceManager.GetString("RunTestsListTask", resourceCulture);
            }
        }
        
        public static string RunTestsNotAvailableForEnvironment {
            get {
                return ResourceManager.GetString("RunTestsNotAvailableForEnvironment", resourceCulture);
            }
        }
        
        public static string RunTestsSectionName {
            get {
                return ResourceManager.GetString("RunTestsSectionName", resourceCulture);
            }
        }
        
        public static string RunTestsTask {
            get {
                return ResourceManager.GetString("RunTestsTask", resourceCulture);
            }
        }
        
        public static string RunUnitTestsLevelDescr {
            get {
                return ResourceManager.GetString("RunUnitTestsLevelDescr", resourceCulture);
            }
        }
        
        public static string Screenshot {
            get {
                return ResourceManager.GetString("Screenshot", resourceCulture);
            }
        }
        
        public static string ScreenshotModeLabel {
            get {
                return ResourceManager.GetString("ScreenshotModeLabel", resourceCulture);
            }
        }
        
        public static string ScreenshotSaveModePropDescr {
            get {
                return ResourceManager.GetString("ScreenshotSaveModePropDescr", resourceCulture);
            }
        }
        
        public static string SDExecFinished {
            get {
                return ResourceManager.GetString("SDExecFinished", resourceCulture);
            }
        }
        
        public static string SDExecStarted {
            get {
                return ResourceManager.GetString("SDExecStarted", resourceCulture);
            }
        }
        
        public static string SDGeneratorNotFound {
            get {
                return ResourceManager.GetString("SDGeneratorNotFound", resourceCulture);
            }
        }
        
        public static string Secs {
            get {
                return ResourceManager.GetString("Secs", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneTest {
            get {
                return ResourceManager.GetString("SelectAtLeastOneTest", resourceCulture);
            }
        }
        
        public static string SelectedTestIsNotUnitOrRestTest {
            get {
                return ResourceManager.GetString("SelectedTestIsNotUnitOrRestTest", resourceCulture);
            }
        }
        
        public static string ServerHasNoLicense {
            get {
                return ResourceManager.GetString("ServerHasNoLicense", resourceCulture);
            }
        }
        
        public static string SetAsExpectedNoValidAssertions {
            get {
                return ResourceManager.GetString("SetAsExpectedNoValidAssertions", resourceCulture);
            }
        }
        
        public static string SetAsExpectedSuccessMsg {
            get {
                return ResourceManager.GetString("SetAsExpectedSuccessMsg", resourceCulture);
            }
        }
        
        public static string SetObtainedAsExpectedFailed {
            get {
                return ResourceManager.GetString("SetObtainedAsExpectedFailed", resourceCulture);
            }
        }
        
        public static string SettingUpTests {
            get {
                return ResourceManager.GetString("SettingUpTests", resourceCulture);
            }
        }
        
        public static string SetupObject {
            get {
                return ResourceManager.GetString("SetupObject", resourceCulture);
            }
        }
        
        public static string SetupObjectDescr {
            get {
                return ResourceManager.GetString("SetupObjectDescr", resourceCulture);
            }
        }
        
        public static string SetUpProcWontExecute {
            get {
                return ResourceManager.GetString("SetUpProcWontExecute", resourceCulture);
            }
        }
        
        public static string SetUpSuccess {
            get {
                return ResourceManager.GetString("SetUpSuccess", resourceCulture);
            }
        }
        
        public static string SeveralDPsReferenced {
            get {
                return ResourceManager.GetString("SeveralDPsReferenced", resourceCulture);
            }
        }
        
        public static string ShowTestsAsObjectsChildrenDescr {
            get {
                return ResourceManager.GetString("ShowTestsAsObjectsChildrenDescr", resourceCulture);
            }
        }
        
        public static string Skipped {
            get {
                return ResourceManager.GetString("Skipped", resourceCulture);
            }
        }
        
        public static string StandaloneTestsLabel {
            get {
                return ResourceManager.GetString("StandaloneTestsLabel", resourceCulture);
            }
        }
        
        public static string Start {
            get {
                return ResourceManager.GetString("Start", resourceCulture);
            }
        }
        
        public static string Step {
            get {
                return ResourceManager.GetString("Step", resourceCulture);
            }
        }
        
        public static string Steps {
            get {
                return ResourceManager.GetString("Steps", resourceCulture);
            }
        }
        
        public static string Successful {
            get {
                return ResourceManager.GetString("Successful", resourceCulture);
            }
        }
        
        public static string SuiteObjectHelpString {
            get {
                return ResourceManager.GetString("SuiteObjectHelpString", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string TargetNotMain {
            get {
                return ResourceManager.GetString("TargetNotMain", resourceCulture);
            }
        }
        
        public static string TeardownObject {
            get {
                return ResourceManager.GetString("TeardownObject", resourceCulture);
            }
        }
        
        public static string TearDownObjectDescription {
            get {
                return ResourceManager.GetString("TearDownObjectDescription", resourceCulture);
            }
        }
        
        public static string TearDownProcWontExecute {
            get {
                return ResourceManager.GetString("TearDownProcWontExecute", resourceCulture);
            }
        }
        
        public static string Test {
            get {
                return ResourceManager.GetString("Test", resourceCulture);
            }
        }
        
        public static string TestEnabledPropDescription {
            get {
                return ResourceManager.GetString("TestEnabledPropDescription", resourceCulture);
            }
        }
        
        public static string TestExecutionCancelled {
            get {
                return ResourceManager.GetString("TestExecutionCancelled", resourceCulture);
            }
        }
        
        public static string TestExecutionCancelledCancellingBuild {
            get {
                return ResourceManager.GetString("TestExecutionCancelledCancellingBuild", resourceCulture);
            }
        }
        
        public static string TestExecutionInProgress {
            get {
                return ResourceManager.GetString("TestExecutionInProgress", resourceCulture);
            }
        }
        
        public static string TestGenHeader {
            get {
                return ResourceManager.GetString("TestGenHeader", resourceCulture);
            }
        }
        
        public static string TestNameRequired {
            get {
                return ResourceManager.GetString("TestNameRequired", resourceCulture);
            }
        }
        
        public static string TestNotFound {
            get {
                return ResourceManager.GetString("TestNotFound", resourceCulture);
            }
        }
        
        public static string TestNotRunBuildFailed {
            get {
                return ResourceManager.GetString("TestNotRunBuildFailed", resourceCulture);
            }
        }
        
        public static string TestObjectPropDescription {
            get {
                return ResourceManager.GetString("TestObjectPropDescription", resourceCulture);
            }
        }
        
        public static string TestResultFor {
            get {
                return ResourceManager.GetString("TestResultFor", resourceCulture);
            }
        }
        
        public static string TestsExecResult {
            get {
                return ResourceManager.GetString("TestsExecResult", resourceCulture);
            }
        }
        
        public static string TestsFailed {
            get {
                return ResourceManager.GetString("TestsFailed", resourceCulture);
            }
        }
        
        public static string TestsInitializationFailed {
            get {
                return ResourceManager.GetString("TestsInitializationFailed", resourceCulture);
            }
        }
        
        public static string TestsPassed {
            get {
                return ResourceManager.GetString("TestsPassed", resourceCulture);
            }
        }
        
        public static string TestsSkipped {
            get {
                return ResourceManager.GetString("TestsSkipped", resourceCulture);
            }
        }
        
        public static string TestSuite {
            get {
                return ResourceManager.GetString("TestSuite", resourceCulture);
            }
        }
        
        public static string TestSuiteExecDetails {
            get {
                return ResourceManager.GetString("TestSuiteExecDetails", resourceCulture);
            }
        }
        
        public static string TestSuiteOnlyMobileTests {
            get {
                return ResourceManager.GetString("TestSuiteOnlyMobileTests", resourceCulture);
            }
        }
        
        public static string TestSuitesLabel {
            get {
                return ResourceManager.GetString("TestSuitesLabel", resourceCulture);
            }
        }
        
        public static string TestWithoutTarget {
            get {
                return ResourceManager.GetString("TestWithoutTarget", resourceCulture);
            }
        }
        
        public static string TheseOnly {
            get {
                return ResourceManager.GetString("TheseOnly", resourceCulture);
            }
        }
        
        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        public static string TotalTests {
            get {
                return ResourceManager.GetString("TotalTests", resourceCulture);
            }
        }
        
        public static string UITest {
            get {
                return ResourceManager.GetString("UITest", resourceCulture);
            }
        }
        
        public static string UITestExecDetails {
            get {
                return ResourceManager.GetString("UITestExecDetails", resourceCulture);
            }
        }
        
        public static string UITestSD {
            get {
                return ResourceManager.GetString("UITestSD", resourceCulture);
            }
        }
        
        public static string UITestSDDescription {
            get {
                return ResourceManager.GetString("UITestSDDescription", resourceCulture);
            }
        }
        
        public static string UITestSDHelpStr {
            get {
                return ResourceManager.GetString("UITestSDHelpStr", resourceCulture);
            }
        }
        
        public static string UITestWebDescription {
            get {
                return ResourceManager.GetString("UITestWebDescription", resourceCulture);
            }
        }
        
        public static string UITestWebHelpStr {
            get {
                return ResourceManager.GetString("UITestWebHelpStr", resourceCulture);
            }
        }
        
        public static string UnitTest {
            get {
                return ResourceManager.GetString("UnitTest", resourceCulture);
            }
        }
        
        public static string UnitTestCodeCommentedCUTFO {
            get {
                return ResourceManager.GetString("UnitTestCodeCommentedCUTFO", resourceCulture);
            }
        }
        
        public static string UnitTestDescription {
            get {
                return ResourceManager.GetString("UnitTestDescription", resourceCulture);
            }
        }
        
        public static string UnitTestExecDetails {
            get {
                return ResourceManager.GetString("UnitTestExecDetails", resourceCulture);
            }
        }
        
        public static string UnitTestHelpStr {
            get {
                return ResourceManager.GetString("UnitTestHelpStr", resourceCulture);
            }
        }
        
        public static string UnknownTest {
            get {
                return ResourceManager.GetString("UnknownTest", resourceCulture);
            }
        }
        
        public static string UnselectAll {
            get {
                return ResourceManager.GetString("UnselectAll", resourceCulture);
            }
        }
        
        public static string UnsupportedGenerator {
            get {
                return ResourceManager.GetString("UnsupportedGenerator", resourceCulture);
            }
        }
        
        public static string UpdatingTestsObjectsError {
            get {
                return ResourceManager.GetString("UpdatingTestsObjectsError", resourceCulture);
            }
        }
        
        public static string UseMockDataPropDescr {
            get {
                return ResourceManager.GetString("UseMockDataPropDescr", resourceCulture);
            }
        }
        
        public static string VerifyStopsExecPropDescr {
            get {
                return ResourceManager.GetString("VerifyStopsExecPropDescr", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WarnNoMockFile {
            get {
                return ResourceManager.GetString("WarnNoMockFile", resourceCulture);
            }
        }
        
        public static string WebArgsPropDescr {
            get {
                return ResourceManager.GetString("WebArgsPropDescr", resourceCulture);
            }
        }
        
        public static string WebGenCommandFailed {
            get {
                return ResourceManager.GetString("WebGenCommandFailed", resourceCulture);
            }
        }
        
        public static string WebGenCommandsFor {
            get {
                return ResourceManager.GetString("WebGenCommandsFor", resourceCulture);
            }
        }
        
        public static string WebGenCommandsForControl {
            get {
                return ResourceManager.GetString("WebGenCommandsForControl", resourceCulture);
            }
        }
        
        public static string WebGenControlChecked {
            get {
                return ResourceManager.GetString("WebGenControlChecked", resourceCulture);
            }
        }
        
        public static string WebGenControlOption {
            get {
                return ResourceManager.GetString("WebGenControlOption", resourceCulture);
            }
        }
        
        public static string WebGenControlTypeNotSupported {
            get {
                return ResourceManager.GetString("WebGenControlTypeNotSupported", resourceCulture);
            }
        }
        
        public static string WebGenControlUnchecked {
            get {
                return ResourceManager.GetString("WebGenControlUnchecked", resourceCulture);
            }
        }
        
        public static string WebGenDefaultTypeVerifyMessage {
            get {
                return ResourceManager.GetString("WebGenDefaultTypeVerifyMessage", resourceCulture);
            }
        }
        
        public static string WebGenDefaultVerifyMessage {
            get {
                return ResourceManager.GetString("WebGenDefaultVerifyMessage", resourceCulture);
            }
        }
        
        public static string WebGenExtraTextRemoved {
            get {
                return ResourceManager.GetString("WebGenExtraTextRemoved", resourceCulture);
            }
        }
        
        public static string WebGenFailed {
            get {
                return ResourceManager.GetString("WebGenFailed", resourceCulture);
            }
        }
        
        public static string WebGenGridRows {
            get {
                return ResourceManager.GetString("WebGenGridRows", resourceCulture);
            }
        }
        
        public static string WebGenTODOErrViewer {
            get {
                return ResourceManager.GetString("WebGenTODOErrViewer", resourceCulture);
            }
        }
        
        public static string WebGenTODOHandleClick {
            get {
                return ResourceManager.GetString("WebGenTODOHandleClick", resourceCulture);
            }
        }
        
        public static string WebGenTODORowsCount {
            get {
                return ResourceManager.GetString("WebGenTODORowsCount", resourceCulture);
            }
        }
        
        public static string WebGenTODOSetValidPath {
            get {
                return ResourceManager.GetString("WebGenTODOSetValidPath", resourceCulture);
            }
        }
        
        public static string WebGenUserControlNotSupported {
            get {
                return ResourceManager.GetString("WebGenUserControlNotSupported", resourceCulture);
            }
        }
        
        public static string WebGenVarTypeBasedNotSupported {
            get {
                return ResourceManager.GetString("WebGenVarTypeBasedNotSupported", resourceCulture);
            }
        }
        
        public static string WebGenVarTypeNotSupported {
            get {
                return ResourceManager.GetString("WebGenVarTypeNotSupported", resourceCulture);
            }
        }
        
        public static string WebLogLevelPropDescr {
            get {
                return ResourceManager.GetString("WebLogLevelPropDescr", resourceCulture);
            }
        }
        
        public static string WebSettingsLabel {
            get {
                return ResourceManager.GetString("WebSettingsLabel", resourceCulture);
            }
        }
        
        public static string WebTestExecDetails {
            get {
                return ResourceManager.GetString("WebTestExecDetails", resourceCulture);
            }
        }
        
        public static string XSentencesRecorded {
            get {
                return ResourceManager.GetString("XSentencesRecorded", resourceCulture);
            }
        }
    }
}
