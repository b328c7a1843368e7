/*
 * Builds GeneXus procedure source and variable lists for generated tests of a target object, and
 * sets up new test procedures by test type. CreateUnitTest and CreateRestTest fill a ProcedureDTO
 * passed by ref. Each declares variables and then writes a For loop over the data provider's rows,
 * with Arrange, Act and Assert sections and a closing endfor. Each ParamMap decides whether a
 * parameter is loaded into its own variable through LoadParam or passed as a field of the loop
 * variable. Non-input parameters are turned into assertion lines by GetAssertCodeFromParamMap,
 * GetCodeFromOutputParam and GetAssertExpression. InitializeTest works apart from the generators
 * and prepares an existing Procedure with a test-type property, a settings or driver variable and,
 * for REST and Web, a Parm rule.
 */
using Evvidex.GXtest.BL.TestGen.DataTypes;
using System;
using System.Collections.Generic;
using Artech.Genexus.Common;
using Artech.Genexus.Common.Objects;
using System.Text;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.Package;
using Evvidex.GXtest.BL.Utils;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Misc;
using Artech.Architecture.Common.Objects;
using Artech.Udm.Framework;
using Artech.Common.Properties;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using static Artech.Genexus.Common.CustomTypes.RuleDefinition;
using Artech.Genexus.Common.Types;

namespace Evvidex.GXtest.BL.TestGen
{
    /// <summary>
    /// Holds no instance state: every member is static, and the generators share only the
    /// variable-name constants and the precomputed section headers.
    /// </summary>
    public class TestObjectGen
    {
        /// <summary>
        /// Name of the loop variable that holds one test-case row. Assertions, the REST body and
        /// the response loading write this constant directly, so it must stay equal to the variable
        /// declared in CreateUnitTest and CreateRestTest.
        /// </summary>
        private const string IteratorSDTVar = "TestCaseData";
        /// <summary>
        /// These names appear both as declared variables (AddRestVariables) and inside generated
        /// source strings, so renaming one changes both sides together.
        /// </summary>
        private const string HttpClientVar = "HttpClient";
        private const string BodyVar = "RequestBody";
        private const string AccessTokenVar = "AccessToken";
        private const string GAMApplicationVar = "GAMApplication";
        private const string GAMErrorsVar = "GAMErrors";
        private const string GAMSessionVar = "GAMSession";
        private const string LoginAdditionalParamsVar = "LoginAdditionalParameters";
        private const string OAuthAdditionalParamsVar = "OAuthAdditionalParameters";
        /// <summary>
        /// User and Password are not declared as variables. The generated GAM login reads them as
        /// fields of the loop variable (&amp;TestCaseData.User), so the test-case SDT needs those
        /// fields when integrated security is on.
        /// </summary>
        private const string UserVar = "User";
        private const string PasswordVar = "Password";
        /// <summary>
        /// Computed once when the type is initialised. Each header begins with a newline, so
        /// AppendLine of a header leaves a blank line before the comment.
        /// </summary>
        private static readonly string ArrangeSectionHeader = GetSectionHeader("Arrange");
        private static readonly string ActSectionHeader = GetSectionHeader("Act");
        private static readonly string AssertSectionHeader = GetSectionHeader("Assert");
        /// <summary>
        /// Adds the map's variable name to the call arguments and declares the variable on the test
        /// unless one with the same name exists, so two maps sharing a variable declare it once.
        /// Then it writes one assignment line per initializable field into the shared
        /// initialization buffer.
        /// </summary>
        private static void LoadParam(List<string> parameters, StringBuilder initialization, VariableDTO sdtVariable,
            ParamMap paramMap, ref ProcedureDTO unitTest)
        {
            //Load SDT variable
            parameters.Add(paramMap.Variable.Name);
            //only add if not is already in the list
            if(!(unitTest.Variables.Exists(v => v.Name == paramMap.Variable.Name)))
                unitTest.Variables.Add(paramMap.Variable);
            //load variable
            foreach (var sdtField in paramMap.Fields)
            {
                // Fields not marked initializable get no assignment line, so the variable keeps
                // whatever the call or later code puts there.
                if (sdtField.Initializable == true)
                {
                    // Example for a plain field: variable Customer, loop variable TestCaseData,
                    // Property Name and Field CustName give "&Customer.Name =
                    // &TestCaseData.CustName". A Property that begins with SDTGen.SpecialToken is
                    // handled separately instead of as an assignment.
                    if (!string.IsNullOrEmpty(sdtField.Property) && sdtField.Property.StartsWith(SDTGen.SpecialToken))
                    {
                        var token = string.Empty;
                        // After the token is stripped, "Properties" turns the line into a method
                        // call, e.g. "&Customer.FromJson(&TestCaseData.CustProps)", which loads
                        // the whole value from a JSON field.
                        if (sdtField.Property.Replace(SDTGen.SpecialToken, string.Empty) == "Properties")
                            token = "FromJson(&" + sdtVariable.Name + "." + sdtField.Field + ")";
                        initialization.AppendLine("&" + paramMap.Variable.Name + "." + token);
                    }
                    else
                        initialization.AppendLine("&" + paramMap.Variable.Name + "." + sdtField.Property + " = &" +
                        sdtVariable.Name + "." + sdtField.Field);
                }
            }
        }

        /// <summary>
        /// This method creates a unit test to obtain message expected.
        /// </summary>
        internal static void CreateUnitTest(TestGenData testGenData, List<ParamMap> paramMaps, ref ProcedureDTO unitTest)
        {
            // The generated procedure calls the target once per data-provider row. The argument
            // list is collected in parameters while arrange lines go to initialization, and both
            // are emitted only after every map has been seen.
            StringBuilder sourceCode = new StringBuilder();
            sourceCode.AppendLine(GetTestHeader(testGenData.Target));
            sourceCode.AppendLine();
            List<String> parameters = new List<string>();
            // Add IteratorSDTVar variable
            VariableDTO iteratorSDTVariable = new VariableDTO(IteratorSDTVar, testGenData.SDT);
            // Added without a duplicate check, unlike the variables added in LoadParam.
            unitTest.Variables.Add(iteratorSDTVariable);

            // Example: data provider DP_Customer gives "For &TestCaseData in DP_Customer()". The
            // loop is closed by the endfor appended at the end.
            sourceCode.AppendLine("For &" + iteratorSDTVariable.Name + " in " + testGenData.DataProvider.Name + "()");

            StringBuilder initialization = new StringBuilder();
            foreach (var paramMap in paramMaps)
            {
                // Maps without a variable pass the parameter straight from the loop row. Only
                // Fields[0] is used, so such a map needs at least one field.
                if (paramMap.Variable != null)
                {
                    LoadParam(parameters, initialization, iteratorSDTVariable, paramMap, ref unitTest);
                }
                else
                {
                   
                    var field = paramMap.Fields[0];
                    // In, inout and out all add the same "TestCaseData.Field" entry;
                    // GetCallToObject adds the ampersand. For an out parameter the call writes its
                    // result into that row field, which the assertions then read.
                    switch (paramMap.Parameter.Accessor)
                    {
                        case ParameterAccess.PARM_IN:
                            parameters.Add(iteratorSDTVariable.Name + "." + field.Field);
                            break;
                        case ParameterAccess.PARM_INOUT:
                            parameters.Add(iteratorSDTVariable.Name + "." + field.Field);
                            break;
                        case ParameterAccess.PARM_OUT:
                            parameters.Add(iteratorSDTVariable.Name + "." + field.Field);
                            if (paramMap.Parameter.Object == null)
                            {
                                // An out parameter with no Object only logs a warning here. Later,
                                // GetAssertCodeFromParamMap throws for any non-input map whose
                                // Parameter.Object is null.
                                ConsoleLog.AddWarningMessage(string.Format(Messages.ParameterAsumedAsNumeric, paramMap.Parameter.Name), "");
                            }
                            break;
                        default:
                            // Any other accessor skips the map, so it adds no call argument.
                            continue;                            
                    }                    
                }
            }
            // The Arrange section is written only when LoadParam produced assignment lines.
            if (initialization.Length > 0)
            {
                sourceCode.AppendLine(ArrangeSectionHeader);
                sourceCode.AppendLine(initialization.ToString());
            }

            sourceCode.AppendLine(ActSectionHeader);
            // Reads the last map, so an empty paramMaps list throws here. When true,
            // GetCallToObject turns the last collected argument into the assignment target of the
            // call.
            bool lastParamIsOut = paramMaps[paramMaps.Count - 1].Parameter.Accessor == ParameterAccess.PARM_OUT;
            sourceCode.AppendLine(GetCallToObject(testGenData.Target.Name, parameters, lastParamIsOut));

            sourceCode.AppendLine(AssertSectionHeader);
            // GetAssertExpression ends each assertion with "\n", so Append is enough. Input-only
            // maps contribute an empty string.
            paramMaps.ForEach(param => sourceCode.Append(GetAssertCodeFromParamMap(param)));
            sourceCode.AppendLine("endfor");

            // The assembled text goes through StringUtils.TabulateProcedureSourceCode before it
            // becomes the procedure source.
            unitTest.Source = StringUtils.TabulateProcedureSourceCode(sourceCode.ToString());
        }

        private static void AddRestVariables(TestGenData testGenData, ref ProcedureDTO restTest)
        {
            // The RestSettings SDT supplies the host, port, security flag and base URL that the
            // generated 'Prepare Client' subroutine copies into the HTTP client.
            VariableDTO restSettings = new VariableDTO(Constants.RestSettingsSDTName, eDBType.GX_SDT, "RestSettings, GXtest");
            restTest.Variables.Add(restSettings);

            // GenerateRestSource tests the same model property, so the generated code refers to
            // the GAM variables only when they are declared here.
            if (testGenData.Model.GetPropertyValue<bool>("EnableIntegratedSecurity"))
            {
                var accessToken = new VariableDTO(AccessTokenVar, eDBType.GX_EXTERNAL_OBJECT, "GAMOauth20AccessToken, GeneXusSecurity");
                restTest.Variables.Add(accessToken);

                var gamApplication = new VariableDTO(GAMApplicationVar, eDBType.GX_EXTERNAL_OBJECT, "GAMApplication, GeneXusSecurity");
                restTest.Variables.Add(gamApplication);

                var gamErrors = new VariableDTO(GAMErrorsVar, eDBType.GX_EXTERNAL_OBJECT, "GAMError, GeneXusSecurity", true);
                restTest.Variables.Add(gamErrors);

                var gamSession = new VariableDTO(GAMSessionVar, eDBType.GX_EXTERNAL_OBJECT, "GAMSession, GeneXusSecurity");
                restTest.Variables.Add(gamSession);

                var loginAdditionalParams = new VariableDTO(LoginAdditionalParamsVar, eDBType.GX_EXTERNAL_OBJECT, "GAMLoginAdditionalParameters, GeneXusSecurity");
                restTest.Variables.Add(loginAdditionalParams);

                var oAuthAdditionalParams = new VariableDTO(OAuthAdditionalParamsVar, eDBType.GX_EXTERNAL_OBJECT, "GAMOAuthAdditionalParameters, GeneXusSecurity");
                restTest.Variables.Add(oAuthAdditionalParams);
            }

            VariableDTO httpClient = new VariableDTO(HttpClientVar, eDBType.GX_EXTERNAL_OBJECT, HttpClientVar);
            restTest.Variables.Add(httpClient);

            // The request body is a VARCHAR of length 2097152, which is 2 × 1024 × 1024.
            VariableDTO body = new VariableDTO(BodyVar, eDBType.VARCHAR, 2097152, 0);
            restTest.Variables.Add(body);
        }
        
        /// <summary>
        /// Writes the REST test: client setup once before the loop, then per row the headers, an
        /// optional GAM token, a JSON body from the input parameters, a POST, the response loaded
        /// into the row, and assertions. Variable maps go through LoadParam, which also declares
        /// their variables on restTest.
        /// </summary>
        private static string GenerateRestSource(TestGenData testGenData, VariableDTO sdtVariable, List<ParamMap> paramMaps, 
            ref ProcedureDTO restTest)
        {
            var parameters = new List<string>();
            var sourceCode = new StringBuilder();
            sourceCode.AppendLine(GetTestHeader(testGenData.Target));

            sourceCode.AppendLine();

            // The subroutine is called before the loop, so host and credentials are set once,
            // while headers and body are set on every iteration.
            sourceCode.AppendLine("Do 'Prepare Client'");
            sourceCode.AppendLine();

            sourceCode.AppendLine("For &" + sdtVariable.Name + " in " + testGenData.DataProvider.Name + "()");
            sourceCode.AppendLine();
            sourceCode.AppendLine("&" + HttpClientVar + ".AddHeader(!'Content-type', !'application/json')");
            bool gam = testGenData.Model.GetPropertyValue<bool>("EnableIntegratedSecurity");

            if (gam)
            {
                sourceCode.AppendLine();
                // A fresh OAuth token is requested for each row with that row's User and Password,
                // and its access_token goes into the Authorization header on the next line.
                sourceCode.AppendLine($"&{AccessTokenVar} = GAMRepository.GetOauthAccessToken(&{IteratorSDTVar}.{UserVar}, &{IteratorSDTVar}.{PasswordVar}, &{LoginAdditionalParamsVar}, &{OAuthAdditionalParamsVar}, &{GAMSessionVar}, &{GAMErrorsVar})");
                sourceCode.AppendLine("&" + HttpClientVar + ".AddHeader(!'Authorization', !'OAuth ' + &" + AccessTokenVar + ".access_token)");
                sourceCode.AppendLine();

            }

            var body = new StringBuilder();
            var bodyDefinition = new StringBuilder();
            // Only input and inout parameters go into the body. Out parameters appear only in the
            // assertions.
            var inParams = paramMaps.FindAll(x => x.Parameter.Accessor == ParameterAccess.PARM_IN || x.Parameter.Accessor == ParameterAccess.PARM_INOUT);

            foreach (var paramMap in inParams)
            {
                string jsonForParam;
                if(paramMap.Variable != null)
                {
                    LoadParam(parameters, body, sdtVariable, paramMap, ref restTest);
                    // For a variable map, JSON is built from the variable loaded by LoadParam
                    // (null source SDT). Otherwise it is built from the row field named by
                    // Fields[0] inside the loop variable.
                    jsonForParam = Helper.GetJsonFromParam(paramMap.Parameter, paramMap.Variable.Name, null);
                }
                else
                { 
                    jsonForParam = Helper.GetJsonFromParam(paramMap.Parameter, paramMap.Fields[0].Field, sdtVariable.Name);
                }

                // Pieces of one JSON object are joined across several lines. With params a, b and
                // c the lines are "&RequestBody = '{ a,'", "&RequestBody += 'b,'" and
                // "&RequestBody += 'c }'". A single param gives "'{ a }'". With no input params no
                // body line is written.
                if (inParams.Count == 1)
                    bodyDefinition.AppendLine("&" + BodyVar + " = '{ " + jsonForParam + " }'");
                else if (inParams.IndexOf(paramMap) == 0)
                    bodyDefinition.AppendLine("&" + BodyVar + " = '{ " + jsonForParam + ",'");
                else if (inParams.IndexOf(paramMap) != inParams.Count - 1)
                    bodyDefinition.AppendLine("&" + BodyVar + " += '" + jsonForParam + ",'");
                else
                    bodyDefinition.AppendLine("&" + BodyVar + " += '" + jsonForParam + " }'");
            }
            // Arrange lines from LoadParam must come before the body definition, because the JSON
            // pieces may read those variables.
            if (body.Length > 0)
            {
                sourceCode.AppendLine(ArrangeSectionHeader);
                sourceCode.AppendLine(body.ToString());
            }
            sourceCode.AppendLine(bodyDefinition.ToString());
            sourceCode.AppendLine("&" + HttpClientVar + ".AddString(&" + BodyVar + ")");

            sourceCode.AppendLine(ActSectionHeader);            
            // Example: target Customer_Update gives "&HttpClient.Execute(!"POST",
            // Customer_Update.Type)".
            sourceCode.AppendLine(GetHttpCall(testGenData.Target.Name));

            sourceCode.AppendLine();
            sourceCode.AppendLine("// Load &" + HttpClientVar + " response on " + IteratorSDTVar);
            // The response JSON is loaded into the same loop variable, so the assertions that
            // follow read fields of TestCaseData after this load.
            sourceCode.AppendLine("&" + IteratorSDTVar + ".FromJson(&" + HttpClientVar + ".ToString())");

            sourceCode.AppendLine(AssertSectionHeader);
            // Needs ExpectedStatusCode and TestCaseId fields in the test-case SDT. The message is
            // formatted with the row's TestCaseId, like the other assertion messages.
            sourceCode.AppendLine("AssertNumericEquals(&" + IteratorSDTVar + ".ExpectedStatusCode" + 
                ", &" + HttpClientVar + ".StatusCode" + 
                ", format(!'%1.ExpectedStatusCode:', &" + IteratorSDTVar + ".TestCaseId))");
            paramMaps.ForEach(param => sourceCode.Append(GetAssertCodeFromParamMap(param)));
            sourceCode.AppendLine("endfor");
            sourceCode.AppendLine();

            // Defined after endfor. It reads &RestSettings, the input parameter that
            // InitializeRestTest declares through its Parm rule.
            sourceCode.AppendLine("Sub 'Prepare Client'");
            sourceCode.AppendLine("    &" + HttpClientVar + ".Host = &RestSettings.Host");
            sourceCode.AppendLine("    &" + HttpClientVar + ".Port = &RestSettings.Port");
            sourceCode.AppendLine("    &" + HttpClientVar + ".Secure = &RestSettings.Secure");
            sourceCode.AppendLine("    &" + HttpClientVar + ".BaseUrl = &RestSettings.BaseURL");

            if (gam)
            {
                // Client id and secret come from the current GAM application, with local
                // authentication and FullControl scope, for the token request inside the loop.
                sourceCode.AppendLine("    &" + GAMApplicationVar + " = GAMApplication.Get()");
                sourceCode.AppendLine("    &" + LoginAdditionalParamsVar + ".AuthenticationTypeName = !\"local\"");
                sourceCode.AppendLine("    &" + OAuthAdditionalParamsVar + ".ClientId = &" + 
                    GAMApplicationVar + ".ClientId");
                sourceCode.AppendLine("    &" + OAuthAdditionalParamsVar + ".ClientSecret = &" + 
                    GAMApplicationVar + ".ClientSecret");
                sourceCode.AppendLine("    &" + OAuthAdditionalParamsVar + ".Scope = !\"FullControl\"");
            }

            sourceCode.AppendLine("EndSub");

            return sourceCode.ToString();
        }

        internal static void CreateRestTest(TestGenData testGenData, List<ParamMap> paramMaps, ref ProcedureDTO restTest)
        {
            // Order matters: the loop variable and the fixed REST variables are declared first,
            // and GenerateRestSource may then add mapped variables through LoadParam while it
            // builds the source.
            VariableDTO iteratorSDTVariable = new VariableDTO(IteratorSDTVar, testGenData.SDT);
            restTest.Variables.Add(iteratorSDTVariable);
            AddRestVariables(testGenData, ref restTest);
            restTest.Source = StringUtils.TabulateProcedureSourceCode(GenerateRestSource(testGenData, iteratorSDTVariable, paramMaps, ref restTest));
        }
        
        public static void InitializeTest(Procedure test)
        {
            // Test types other than Rest, Web and SD match no case and leave the procedure
            // untouched.
            var testType = TestObjectsHelper.GetTestType(test);
            switch (testType)
            {
                case TestType.Rest:                        
                    InitializeRestTest(test);                        
                break;
                case TestType.Web:
                    InitializeWebTest(test);                    
                    break;
                case TestType.SD:
                    InitializeSDTest(test);
                    break;
            }
        }

        internal static void InitializeRestTest(Procedure test)
        {
            // Besides setting the REST flag, this replaces any existing rules with a single Parm
            // rule, so the settings SDT becomes the procedure's only parameter.
            test.SetPropertyValue(TestObjectsHelper.RestTestProperty, true);
            var restSettings = new Variable(Constants.RestSettingsSDTName, test.Variables){Type = eDBType.GX_USRDEFTYP};
            DataType.ParseInto(test.Model, Constants.RestSettingsSDTName, restSettings);
            test.Variables.Add(restSettings);
            test.Rules.Source = "Parm(in:&RestSettings);";
        }

        internal static void InitializeWebTest(Procedure test)
        {
            test.SetPropertyValue(TestObjectsHelper.UITestProperty, true);
            // The driver variable takes its type from the model entry named by
            // Constants.EXONameWeb, and the Parm rule replaces any existing rules.
            var driver = new Variable("driver", test.Variables) { Type = eDBType.GX_USRDEFTYP };
            DataType.ParseInto(test.Model, Constants.EXONameWeb, driver);
            test.Variables.Add(driver);
            test.Rules.Source = "Parm(in:&driver);";
        }

        internal static void InitializeSDTest(Procedure test)
        {
            test.SetPropertyValue(TestObjectsHelper.UITestProperty, true);
            // Unlike the Web case, this also sets offline connectivity support, names the variable
            // "app" and leaves the rules unchanged.
            test.SetPropertyValue("idConnectivitySupport", "idOffline");            
            var driver = new Variable("app", test.Variables){Type = eDBType.GX_USRDEFTYP};
            DataType.ParseInto(test.Model, Constants.EXONameSD, driver);
            test.Variables.Add(driver);
        }

        #region Auxiliary methods

        internal static string GetTestHeader(KBObject testedObject)
        {
            // The header is the Messages.TestGenHeader format filled with the tested object's full
            // name.
            return string.Format(Messages.TestGenHeader, testedObject.GetFullName());
        }

        /// <returns>
        /// Returns a line the with params passed with the Out params as return value. 
        /// GetCallToObject("Update_Customer", {"CustomerId", "Customer"}, true) returns:
        /// "&Customer = Update_Customer(&CustomerId)"
        /// </returns>
        private static string GetCallToObject(string objectName, List<string> parameters, bool lastParamIsOut)
        {
            // Changes the caller's list: the last argument is removed after it becomes the target.
            // For example {"TestCaseData.Id", "TestCaseData.Result"} with true gives
            // "&TestCaseData.Result = Target(&TestCaseData.Id)". An empty list with true throws.
            if (lastParamIsOut)
            {
                objectName = "&" + parameters[parameters.Count - 1] + " = " + objectName;
                parameters.RemoveAt(parameters.Count - 1);
            }
            StringBuilder paramsString = new StringBuilder();
            // The counter puts ", " only between arguments, so an empty list gives "Target()".
            int i = 0;
            foreach (string param in parameters)
            {
                if (i > 0)
                {
                    paramsString.Append(", ");
                }
                paramsString.Append("&" + param);
                i++;
            }
            return string.Format("{0}({1})", objectName, paramsString);
        }

        private static string GetHttpCall(string objectName)
        {
            return "&" + HttpClientVar + ".Execute(!\"POST\", " + objectName + ".Type)";
        }

        /// <summary>
        /// Returns the code to assert the param from param map list againts the test case data value
        /// </summary>
        private static string GetAssertCodeFromParamMap(ParamMap param)
        {
            // Input-only parameters are never asserted. Any other parameter without
            // Parameter.Object throws, which stops the whole generation.
            if (param.Parameter.Accessor == ParameterAccess.PARM_IN)
                return string.Empty;

            if (param.Parameter.Object != null)
            {
                StringBuilder assertsCode = new StringBuilder();
                foreach (SDTField sdtField in param.Fields)
                {
                    // Example: Expected "ExpName" and Msg "NameMsg" give expected
                    // "&TestCaseData.ExpName" and the message "format(!'%1.ExpName: %2',
                    // &TestCaseData.TestCaseId, &TestCaseData.NameMsg)".
                    string expected = "&" + IteratorSDTVar + "." + sdtField.Expected;
                    string errorMsg = @"format(!'%1." + sdtField.Expected + ": %2', &" + IteratorSDTVar + ".TestCaseId, &" + IteratorSDTVar + "." + sdtField.Msg + ")";

                    eDBType dbType = param.Parameter.Object.Type;
                    string obtained;
                    if (param.Variable != null)
                    {
                        // For external-object variables the property may be swapped for an
                        // accessor such as GetAbsoluteName() or ToJson(), so the comparison reads
                        // a comparable value.
                        if (dbType == eDBType.GX_EXTERNAL_OBJECT)
                            obtained = "&" + param.Variable.Name + "." + GetAssertionField(param.Variable.CompositeTypeName, sdtField.Property);
                        else
                            obtained = "&" + param.Variable.Name + "." + sdtField.Property;
                        // With a variable, each field is asserted by its own type. Without one,
                        // every field uses the parameter's type.
                        dbType = sdtField.Type;
                    }
                    else
                    {                        
                        // Without a variable, the obtained value is the row field that the call
                        // wrote to as its out argument.
                        obtained = "&" + IteratorSDTVar + "." + sdtField.Field;
                    }                    

                    assertsCode.Append(GetCodeFromOutputParam(dbType, param.Parameter, expected, obtained, errorMsg));
                }
                return assertsCode.ToString();
            }
            else
            {
                throw new Exception(string.Format(Messages.ParameterOnSelectedObjectVariableError, param.Parameter.Name));
            }
        }

        private static string GetAssertionField(string compositeTypeName, string property)
        {
            // File and Directory map only Source to GetAbsoluteName() and keep other properties
            // through the break. Properties always becomes ToJson() whatever the property is, and
            // every other type keeps the property.
            switch (compositeTypeName)
            {
                case "File":
                case "Directory": if (property == "Source")
                        return "GetAbsoluteName()";
                    break;
                case "Properties": return "ToJson()";
                default: return property;

            }
            return property;
        }

        /// <summary>
        /// Returns code to assert a value of an specific type. 
        /// Expected, obtained and errorMsg are local variables where this method is used.
        /// It's used to get the x assert for the param type.
        /// </summary>
        private static string GetCodeFromOutputParam(eDBType type, Artech.Genexus.Common.Objects.Parameter param, string expected, string obtained, string errorMsg)
        {
            string assertFunction, expectedValue, obtainedValue;
            // Collections are compared as JSON strings whatever their element type, before the
            // type switch is reached.
            if (param.Object.IsCollection)
            {
                assertFunction = "AssertStringEquals";
                expectedValue = expected + ".ToJson()";
                obtainedValue = obtained + ".ToJson()";
            }
            else
            {                
                switch (type)
                {
                    // Dates and datetimes are compared as formatted strings with
                    // AssertStringEquals, not as date values.
                    case eDBType.DATETIME:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".ToFormattedString()";
                        obtainedValue = obtained + ".ToFormattedString()";
                        break;
                    case eDBType.NUMERIC:
                    case eDBType.INT:
                            if (param.Object.Decimals == 0)
                            assertFunction = "AssertNumericEquals";
                        else
                            assertFunction = "AssertNumericEquals";
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.CHARACTER:
                    case eDBType.VARCHAR:
                    case eDBType.LONGVARCHAR:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.Boolean:
                        assertFunction = "AssertBoolEquals";
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.GUID:
                    case eDBType.GEOLINE:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".ToString()";
                        obtainedValue = obtained + ".ToString()";
                        break;
                    case eDBType.AUDIO:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".AudioURI";
                        obtainedValue = obtained + ".AudioURI";
                        break;
                    case eDBType.BITMAP:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".ImageURI";
                        obtainedValue = obtained + ".ImageURI";
                        break;
                    case eDBType.VIDEO:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".VideoURI";
                        obtainedValue = obtained + ".VideoURI";
                        break;
                    case eDBType.GEOPOINT:
                            assertFunction = "AssertStringEquals";
                            expectedValue = expected + ".ToString()";
                            obtainedValue = obtained + ".ToString()";
                            break;
                    case eDBType.DATE:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".ToFormattedString()";
                        obtainedValue = obtained + ".ToFormattedString()";
                        break;
                    case eDBType.GEOGRAPHY:
                    case eDBType.GX_SDT:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected + ".ToJson()";
                        obtainedValue = obtained + ".ToJson()";
                        break;
                    case eDBType.GX_BUSCOMP:
                        assertFunction = "AssertStringEquals";
                        // Business components are serialised with ToJson(False), while SDTs and
                        // geography use plain ToJson().
                        expectedValue = expected + ".ToJson(False)";
                        obtainedValue = obtained + ".ToJson(False)";
                        break;
                    default:
                        // Unknown types fall back to a boolean check. With Name as the property
                        // this gives "AssertTrue(&TestCaseData.ExpName = &Var.Name, msg)". The
                        // empty expectedValue makes GetAssertExpression use its two-argument form.
                        assertFunction = "AssertTrue";
                        expectedValue = "";
                        obtainedValue = expected + " = " + obtained;
                        break;
                }
            }
            return GetAssertExpression(assertFunction, param.Name, expectedValue, obtainedValue, errorMsg);
        }

        /// <summary>
        /// Returns an assert expression given the assert function, expected value, obtained value and errorMsg.
        /// GetAssertExpression("AssertNumericEquals", "CustomerId", "&TestCaseData.ExpectedCustomerId",
        /// "&Customer.Id", "...") would return:
        /// AssertNumericEquals(&TestCaseData.ExpectedCustomerId, &Customer.Id, ...)        
        /// </summary>
        /// <returns> Code to assert.</returns>
        private static string GetAssertExpression(string assertFunction, string paramName, string expectedValue, string obtainedValue, string errorMsgValue)
        {
            // When no message is given, a default is built from the function, parameter name and
            // expected value, e.g. "AssertStringEquals => &Name is &TestCaseData.ExpName" in
            // double quotes.
            string errorMsg = string.IsNullOrEmpty(errorMsgValue) ? "\"" + assertFunction + " => &" + paramName + " is " + expectedValue + "\"" : errorMsgValue;
            if (string.IsNullOrEmpty(expectedValue))
            {
                return assertFunction + "(" + obtainedValue + ", " + errorMsg + ")\n";
            }
            return assertFunction + "(" + expectedValue + ", " + obtainedValue + ", " + errorMsg + ")\n";
        }

        /// <returns>
        /// Generates a section header of fixed length. For example:
        /// GetSectionHeader("Arrange") =>
        /// /* Arrange...                   */
        /// </returns>
        private static string GetSectionHeader(string sectionName)
        {
            // The name is padded to 25 characters. "Arrange" (7 characters) gets 18 spaces, and a
            // name longer than 25 characters makes the padding count negative, which throws.
            int length = 25;
            string padding = new string(' ', length - sectionName.Length);
            return "\n/* " + sectionName + "..." + padding + " */";
        }
        #endregion
    }
}
