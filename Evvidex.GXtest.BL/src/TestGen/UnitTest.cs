/*
 * Generates the GeneXus source of a data-driven unit test procedure and stores it, with its
 * variables, in the ProcedureDTO passed by reference. CreateUnitTest emits a header and then a For
 * loop over the data provider's rows. Inside the loop it writes an Arrange section that copies row
 * fields into parameter variables, an Act section that calls the tested object, and an Assert
 * section that compares expected row fields with the values obtained. With rest set, the call
 * becomes an HTTP POST through an HttpClient variable, sending a JSON body built from the
 * parameters and reloading the response into the row variable.
 */
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.Common;
using static Evvidex.GXtest.Common.Misc.Enums;
using Evvidex.GXtest.Common.Utils;
using Evvidex.GXtest.BL.Utils;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Artech.Architecture.Common.Objects;

namespace Evvidex.GXtest.BL.TestGen
{
    /// <summary>
    /// Static helper whose constants name the variables declared in the generated procedure, so the
    /// emitted code and the assertion text refer to the same identifiers.
    /// </summary>
    class UnitTest
    {
        const string IteratorSDTVar = "TestCaseData";
        const string HttpClientVar = "HttpClient";
        const string BodyVar = "RequestBody";

        /// <summary>
        /// Each ParamMap pairs a tested-object parameter with either a local variable, whose fields
        /// are set one by one, or a single row field passed directly. The last entry of paramMaps
        /// is read to decide whether the call's return is assigned, so the list must not be empty.
        /// </summary>
        internal static void CreateUnitTest(TestGenData testGenData, List<ParamMap> paramMaps, ref ProcedureDTO unitTest, bool rest = false)
        {
            StringBuilder sourceCode = new StringBuilder();

            sourceCode.AppendLine(GetTestHeader(testGenData.Target));
            sourceCode.AppendLine();

            List<string> callParameters = new List<string>();

            // The loop variable is typed by the test data SDT, and every generated reference to a
            // row field goes through it.
            VariableDTO iterator = new VariableDTO(IteratorSDTVar, testGenData.SDT);
            unitTest.Variables.Add(iterator);

            // REST mode declares the client and a large text body variable, then fixes host, port,
            // TLS flag and base path from the model's web root before the loop starts.
            if (rest)
            {
                var httpClient = new VariableDTO(HttpClientVar, eDBType.OBJECT, HttpClientVar);
                unitTest.Variables.Add(httpClient);
                var body = new VariableDTO(BodyVar, eDBType.LONGVARCHAR, 2097152, 0);
                unitTest.Variables.Add(body);

                Uri webRootURL = new Uri(KBManager.GetWebRoot(testGenData.Model.Environment.TargetModel));

                sourceCode.AppendLine($"&{HttpClientVar}.Host = \"{webRootURL.Host}\"");
                sourceCode.AppendLine($"&{HttpClientVar}.Port = {webRootURL.Port}");
                // Only the exact scheme "http" gives Secure = 0, and any other scheme gives 1; the
                // port comes from Uri, which fills in the scheme default when the root has none.
                sourceCode.AppendLine($"&{HttpClientVar}.Secure = {(webRootURL.Scheme.Equals("http") ? "0" : "1")}");
                string baseUrl = webRootURL.PathAndQuery;
                // Example: a root path of "/app/servlet/" becomes "/app/rest/", while "/app/" has
                // "rest/" appended and also becomes "/app/rest/".
                if (baseUrl.EndsWith("/servlet") || baseUrl.EndsWith("/servlet/"))
                    baseUrl = baseUrl.Replace("/servlet", "/rest");
                else baseUrl += "rest/";

                sourceCode.AppendLine($"&{HttpClientVar}.BaseUrl = \"{baseUrl}\"");
                sourceCode.AppendLine();
            }

            sourceCode.AppendLine($"For &{iterator.Name} in {testGenData.DataProvider.Name}()");
            StringBuilder paramAssignmentsSection = new StringBuilder();
            StringBuilder requestBodySection = new StringBuilder();

            foreach (ParamMap paramMap in paramMaps)
            {
                // A map with a variable passes that variable to the call and fills its properties
                // from row fields in the Arrange section.
                if (paramMap.Variable != null)
                {
                    callParameters.Add(paramMap.Variable.Name);

                    // Several maps can share one variable, so it is added to the procedure only
                    // once.
                    if (!unitTest.Variables.Exists(v => v.Name == paramMap.Variable.Name))
                        unitTest.Variables.Add(paramMap.Variable);

                    foreach (SDTField varField in paramMap.Fields)
                    {
                        // Fields marked as not initializable get no assignment and keep the
                        // variable's default value.
                        if (!varField.Initializable) continue;
                        // A property prefixed with the special token emits a method call instead
                        // of an assignment; for "Properties" the line becomes
                        // &Var.FromJson(&TestCaseData.Field).
                        if (!string.IsNullOrEmpty(varField.Property) && varField.Property.StartsWith("%%specialToken%%"))
                        {
                            string token = string.Empty;
                            var property = varField.Property.Replace("%%specialToken%%", "");
                            if (property == "Properties")
                            {
                                token = $"FromJson(&{iterator.Name}.{varField.Field})";
                            }
                            paramAssignmentsSection.AppendLine($"&{paramMap.Variable.Name}.{token}");
                        }
                        else
                        {
                            paramAssignmentsSection.AppendLine($"&{paramMap.Variable.Name}.{varField.Property} = &{iterator.Name}.{varField.Field}");
                        }
                    }

                    // The first map assigns the body and later maps append to it with "+=", so the
                    // order of paramMaps is the order of the JSON fragments.
                    if (rest)
                        requestBodySection.AppendLine($"&RequestBody {(paramMaps.IndexOf(paramMap) == 0 ? "" : "+")}= {Helper.GetJsonFromParam(paramMap.Parameter, paramMap.Variable.Name, null)}");
                }
                else
                {
                    // A map without a variable is expected to carry exactly one field, which names
                    // the row field used for this parameter.
                    SDTField varField = paramMap.Fields[0];

                    if (rest)
                    {
                        string paramJson = Helper.GetJsonFromParam(paramMap.Parameter, varField.Field, iterator.Name);
                        requestBodySection.AppendLine($"&RequestBody {(paramMaps.IndexOf(paramMap) == 0 ? "" : "+")}= {paramJson}");
                    }
                    else
                    {
                        // In direct-call mode IN, INOUT and OUT parameters all pass the row field
                        // itself, so an OUT value is written back into the row variable and
                        // checked there.
                        switch (paramMap.Parameter.Accessor)
                        {
                            case RuleDefinition.ParameterAccess.PARM_IN:
                                callParameters.Add(iterator.Name + "." + varField.Field);
                                break;
                            case RuleDefinition.ParameterAccess.PARM_INOUT:
                                callParameters.Add(iterator.Name + "." + varField.Field);
                                break;
                            case RuleDefinition.ParameterAccess.PARM_OUT:
                                callParameters.Add(iterator.Name + "." + varField.Field);

                                if (paramMap.Parameter.Object == null)
                                {
                                    ConsoleLog.AddWarningMessage(string.Format(Messages.ParameterAsumedAsNumeric, paramMap.Parameter.Name), "");
                                    new VariableDTO(paramMap.Parameter.Name, eDBType.NUMERIC, 10, 2);
                                }
                                break;
                        }
                    }
                }
            }

            // The Arrange header is emitted only when at least one assignment was produced.
            if (paramAssignmentsSection.Length > 0)
            {
                sourceCode.AppendLine(ArrangeSectionHeader);
                sourceCode.AppendLine(paramAssignmentsSection.ToString());
            }

            if (rest)
            {
                sourceCode.AppendLine(requestBodySection.ToString());
                sourceCode.AppendLine("&HttpClient.AddHeader('Content-type', 'application/json')");
                sourceCode.AppendLine("&HttpClient.AddString(&RequestBody)");
            }

            sourceCode.AppendLine(ActSectionHeader);

            // Decides whether the call is written as an assignment of the last argument instead of
            // passing it as an argument.
            bool lastParamIsOut = (paramMaps[paramMaps.Count - 1].Parameter.Accessor == RuleDefinition.ParameterAccess.PARM_OUT);

            sourceCode.AppendLine(GetCallToObject(testGenData.Target.Name, callParameters, lastParamIsOut, rest));

            // The response text is parsed into the same row variable, overwriting its fields, so
            // the assertions compare against the response.
            if (rest)
            {
                sourceCode.AppendLine();
                sourceCode.AppendLine("// Load &HttpClient response on TestCaseData");
                sourceCode.AppendLine("&TestCaseData.FromJson(&HttpClient.ToString())");
            }

            sourceCode.AppendLine(AssertSectionHeader);
            if (rest)
            {
                // In REST mode the HTTP status is checked first, against the ExpectedStatusCode
                // field of the row.
                sourceCode.AppendLine("AssertNumericEquals(&TestCaseData.ExpectedStatusCode, &HttpClient.StatusCode, \"Unexpected status code\")");
            }
            // Each map adds its own assertions; IN parameters add none.
            paramMaps.ForEach(param => sourceCode.Append(GetAssertCodeFromParamMap(param)));

            sourceCode.AppendLine("endfor");

            unitTest.Source = StringUtils.TabulateProcedureSourceCode(sourceCode.ToString());
        }

        /// <summary>
        /// Produces a one-line comment naming the tested object's type and name, such as a
        /// procedure 'CalcTax'.
        /// </summary>
        private static string GetTestHeader(KBObject testedObject)
        {
            return $"/* Autogenerated unit test code for {testedObject.TypeDescriptor.Name} '{testedObject.Name}' */";
        }

        /// <summary>
        /// These headers are computed once when the class is first used, by GetSectionHeader.
        /// </summary>
        private static readonly string ArrangeSectionHeader = GetSectionHeader("Arrange");

        private static readonly string ActSectionHeader = GetSectionHeader("Act");

        private static readonly string AssertSectionHeader = GetSectionHeader("Assert");

        /// <summary>
        /// REST mode returns the Execute call with the object name as the path and ignores the
        /// parameter list. Otherwise the method removes the last entry from the caller's list when
        /// lastParamIsOut is true, so that list is changed. Example: ["a", "TestCaseData.Out"] with
        /// lastParamIsOut gives "&amp;TestCaseData.Out = Proc(&amp;a)".
        /// </summary>
        private static string GetCallToObject(string objectName, List<string> parameters, bool lastParamIsOut, bool rest)
        {
            StringBuilder callParameters = new StringBuilder();
            if (rest)
            {
                return $"&HttpClient.Execute(\"POST\", \"{objectName}\")";
            }
            else
            {
                // The last list entry is taken to belong to the last parameter, since each map
                // normally adds one entry in map order.
                if (lastParamIsOut)
                {
                    objectName = "&" + parameters[parameters.Count - 1] + " = " + objectName;
                    parameters.RemoveAt(parameters.Count - 1);
                }

                int currentCount = 0;
                foreach (string param in parameters)
                {
                    // Commas go only between arguments, so an empty list yields "Proc()".
                    if (currentCount > 0)
                    {
                        callParameters.Append(", ");
                    }

                    callParameters.Append("&" + param);
                    currentCount++;
                }
            }
            

            return string.Format("{0}({1})", objectName, callParameters);
        }

        /// <summary>
        /// Builds one assertion per field of an OUT or INOUT parameter. Each assertion compares
        /// &amp;TestCaseData.&lt;Expected&gt; with the value obtained from either the parameter
        /// variable or the row field.
        /// </summary>
        private static string GetAssertCodeFromParamMap(ParamMap param)
        {
            if (param.Parameter.Accessor == RuleDefinition.ParameterAccess.PARM_IN)
            {
                return string.Empty;
            }

            // A parameter whose Object is null cannot be typed for assertions, so it raises an
            // exception carrying the parameter name.
            if (param.Parameter.Object != null)
            {
                StringBuilder assert = new StringBuilder();

                // Complex Type
                foreach (SDTField varField in param.Fields)
                {
                    // TestCaseData.Output1
                    string expected = "&" + IteratorSDTVar + "." + varField.Expected;

                    // format(!'%1., %2', &TestCaseData.TestCaseId, &TestCaseData.Msg)
                    string errorMsg = "format(!'%1." + varField.Expected + ": %2', &" + IteratorSDTVar + ".TestCaseId, &" + IteratorSDTVar + "." + varField.Msg + ")";

                    eDBType paramType = param.Parameter.Object.Type;

                    string obtained;
                    if (param.Variable != null)
                    {
                        // For OBJECT-typed variables the compared member may be replaced by a
                        // method call chosen by GetAssertionField.
                        if (paramType == eDBType.OBJECT)
                        {
                            obtained = $"&{param.Variable.Name}.{GetAssertionField(param.Variable.CompositeTypeName, varField.Property)}";
                        }
                        else
                        {
                            obtained = $"&{param.Variable.Name}.{varField.Property}";
                        }
                        // When a variable is used, the assertion follows the field's own type
                        // rather than the parameter's type.
                        paramType = varField.Type;
                    }
                    else
                    {
                        obtained = "&" + IteratorSDTVar + "." + varField.Field;
                    }

                    assert.Append(GetCodeFromOutputParam(paramType, param.Parameter, expected, obtained, errorMsg));
                }

                return assert.ToString();
            }
            // Misc Type
            else
            {
                throw new Exception(string.Format(Messages.ParameterOnSelectedObjectVariableError, param.Parameter.Name));
            }
        }

        /// <summary>
        /// Maps a field to the expression that yields a comparable value. A File or Directory
        /// "Source" becomes GetAbsoluteName(), and any Properties field becomes ToJson(). File or
        /// Directory with another property falls through to return the property unchanged.
        /// </summary>
        private static string GetAssertionField(string compositeTypeName, string property)
        {
            switch (compositeTypeName)
            {
                case "File":
                case "Directory":
                    if (property == "Source") return "GetAbsoluteName()";
                    break;
                case "Properties":
                    return "ToJson()";
                default:
                    return property;
            }

            return property;
        }

        /// <summary>
        /// Chooses an assert function and converts both sides to comparable forms. Collections are
        /// checked before the type, so any collection is compared as JSON text whatever its element
        /// type.
        /// </summary>
        private static string GetCodeFromOutputParam(eDBType type, Artech.Genexus.Common.Objects.Parameter param, string expected, string obtained, string errorMsg)
        {
            string assertFunction, expectedValue, obtainedValue;

            if (param.Object.IsCollection) {
                assertFunction = "AssertStringEquals";
                expectedValue = $"{expected}.ToJson()";
                obtainedValue = $"{obtained}.ToJson()";
            } else {
                switch (type)
                {
                    case eDBType.NUMERIC:
                    case eDBType.NUMERIC_PK:
                        // Both branches pick the same numeric assert, so the decimals count does
                        // not change the generated line.
                        if (param.Object.Decimals == 0)
                        {
                            assertFunction = "AssertNumericEquals";
                        }
                        else
                        {
                            assertFunction = "AssertNumericEquals";
                        }
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.CHARACTER:
                    case eDBType.LONGVARCHAR:
                    case eDBType.VARCHAR:
                        assertFunction = "AssertStringEquals";
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.BOOLEAN:
                        assertFunction = "AssertBoolEquals";
                        expectedValue = expected ?? "";
                        obtainedValue = obtained ?? "";
                        break;
                    case eDBType.GXTYPE:
                    case eDBType.GUID:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.ToString()";
                        obtainedValue = $"{obtained}.ToString()";
                        break;
                    case eDBType.MULTIMEDIA_AUDIO:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.AudioURI";
                        obtainedValue = $"{obtained}.AudioURI";
                        break;
                    case eDBType.MULTIMEDIA_IMAGE:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.ImageURI";
                        obtainedValue = $"{obtained}.ImageURI";
                        break;
                    case eDBType.MULTIMEDIA_VIDEO:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.VideoURI";
                        obtainedValue = $"{obtained}.VideoURI";
                        break;
                    // UDPs Support
                    case eDBType.UDP_OBJECT:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.ToString()";
                        obtainedValue = $"{obtained}.ToString()";
                        break;
                    // Dates and datetimes are compared as formatted strings rather than as date
                    // values.
                    case eDBType.DATE:
                    case eDBType.DATETIME:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.ToFormattedString()";
                        obtainedValue = $"{obtained}.ToFormattedString()";
                        break;
                    case eDBType.ARRAY:
                    case eDBType.COMPOSITE:
                    case eDBType.SDT:
                        assertFunction = "AssertStringEquals";
                        expectedValue = $"{expected}.ToJson()";
                        obtainedValue = $"{obtained}.ToJson()";
                        break;
                    // Unlisted types are compared with GeneXus "=" and the Boolean result is
                    // asserted to be true, for example AssertBoolEquals(true, &TestCaseData.Out =
                    // &Var.Out, msg).
                    default:
                        assertFunction = "AssertBoolEquals";
                        expectedValue = "true";
                        obtainedValue = $"{expected} = {obtained}";
                        break;
                }
            }

            return GetAssertExpression(assertFunction, param.Name, expectedValue, obtainedValue, errorMsg);
        }

        /// <summary>
        /// Emits one assertion line ending in "\n". A non-empty message is used as given; otherwise
        /// a quoted message is built that names the function, the parameter and the expected
        /// expression.
        /// </summary>
        private static string GetAssertExpression(string assertFunction, string paramName, string expectedValue, string obtainedValue, string errorMsgValue)
        {
            string errorMsg;
            if (!string.IsNullOrEmpty(errorMsgValue))
            {
                errorMsg = errorMsgValue ?? "";
            }
            else
            {
                errorMsg = $"\"{assertFunction} => &{paramName} is {expectedValue}\"";
            }

            return $"{assertFunction}({expectedValue}, {obtainedValue}, {errorMsg})\n";
        }

        /// <summary>
        /// Pads the name so every header closes at the same column. Example: "Act" has 3
        /// characters, so 22 spaces follow "Act...". A name longer than 25 characters would make
        /// the padding count negative and throw.
        /// </summary>
        private static string GetSectionHeader(string sectionName)
        {
            const int totalWidth = 25;
            string padding = new string(' ', totalWidth - sectionName.Length);

            // The leading newline puts a blank line before each section header in the generated
            // source.
            return $"\n/* {sectionName}...{padding} */";
        }
    }
}
