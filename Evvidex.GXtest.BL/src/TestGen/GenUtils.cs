namespace Evvidex.GXtest.BL.TestGen
{
    using Evvidex.GXtest.BL.GeneXusWrapper;
    using Evvidex.GXtest.BL.Objects;
    using Evvidex.GXtest.BL.Utils;
    using Evvidex.GXtest.Common;
    using static Evvidex.GXtest.Common.Misc.Enums;
    using Evvidex.GXtest.Common.Results;
    using Evvidex.GXtest.Common.Utils;
    using Artech.Architecture.Common.Objects;
    using Artech.Genexus.Common;
    using Artech.Genexus.Common.Objects;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    /// <summary>
    /// Data pool generation utilities.
    /// </summary>
    public static class GenUtils
    {
        /// <summary>
        /// Default value assigned to character attributes.
        /// </summary>
        private const string DefaultString = "''";

        /// <summary>
        /// Default value assigned to numeric attributes.
        /// </summary>
        private const string DefaultNumeric = "0";

        /// <summary>
        /// Default value assigned to boolean attributes.
        /// </summary>
        private const string DefaultBool = "false";

        /// <summary>
        /// Get the Genexus string representation of a date.
        /// Example: #2012-12-12 10:00:00#
        /// </summary>
        /// <param name="date">Date to format.</param>
        /// <param name="includeTime">True to include time.</param>
        /// <returns>Formatted date.</returns>
        public static string GetStringFromDateTime(DateTime date, bool includeTime)
        {
            string returnValue = string.Format("{0:0000}-{1:00}-{2:00}", date.Year, date.Month, date.Day);
            if (includeTime)
            {
                returnValue += string.Format(" {0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
            }

            return "#" + returnValue + "#";
        }

        /// <summary>
        /// Get the proper formatted date based on the date format set on the Genexus variable.
        /// Supports "MM/dd/yy" and "MM/dd/yyyy" Date formats and includes or not the time.
        /// </summary>
        /// <param name="date">Date to format.</param>
        /// <param name="includeTime">True to include time.</param>
        /// <param name="var">Genexus Variable.</param>
        /// <returns>Formatted date.</returns>
        public static string GetStringFromDateTimeVar(DateTime date, bool includeTime, Variable var)
        {
            // It is an enum value
            string dateFormat =
                (string)var.GetPropertyValue("idDATEFORMAT");
            if ("idDATEFORMAT_SHORT".Equals(dateFormat))
            {
                if (!includeTime)
                {
                    return date.ToString("MM/dd/yy");
                }

                return date.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture);
            }

            if ("idDATEFORMAT_LONG".Equals(dateFormat))
            {
                if (!includeTime)
                {
                    return date.ToString("MM/dd/yyyy");
                }

                return date.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture);
            }

            if (!includeTime)
            {
                return date.ToString("MM/dd/yy");
            }

            return date.ToString("MM/dd/yy hh:mm tt", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Initialization code generation for Character Genexus data types.
        /// </summary>
        /// <param name="field">Qualified name or equivalent for field.</param>
        /// <param name="value">Field initial value. Initial value will be set to a representation of "NULL" if null is provided.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string CharacterInit(string field, string value = null, string comment = null)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return AssignmentTypeInit(field, "'" + value + "'", comment);
            }

            return AssignmentTypeInit(field, DefaultString, comment);
        }

        /// <summary>
        /// Initialization code generation for Boolean GeneXus data types.
        /// </summary>
        /// <param name="field">Qualified name or equivalent for field.</param>
        /// <param name="value">Field initial value.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string BooleanInit(string field, string value = null, string comment = null)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return AssignmentTypeInit(field, value, comment);
            }

            return AssignmentTypeInit(field, DefaultBool, comment);
        }

        /// <summary>
        /// Initialization code generation for Numeric GeneXus data types.
        /// </summary>
        /// <param name="attr">Qualified name or equivalent for field.</param>
        /// <param name="number">Optional initial number. If not provided, the default value is 0.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string NumericInit(string attr, string number = null, string comment = null)
        {
            number = Common.Misc.Constants.ExpectedStatusCode.Equals(attr) ? "200" : number;
            if (!string.IsNullOrEmpty(number))
            {
                return AssignmentTypeInit(attr, number, comment);
            }

            return AssignmentTypeInit(attr, DefaultNumeric, comment);
        }

        /// <summary>
        /// Initialization code generation for Datetime GeneXus data types.
        /// </summary>
        /// <param name="attr">Qualified name or equivalent for field.</param>
        /// <param name="value">Optional initial date. If not provided, the default value is current datetime.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string DateTimeInit(string attr, string value, string comment = null)
        {
            return AssignmentTypeInit(attr, string.IsNullOrEmpty(value) ? GetStringFromDateTime(DateTime.Now, true) : value, comment);
        }

        /// <summary>
        /// Initialization code generation for Date GeneXus data types.
        /// </summary>
        /// <param name="attr">Qualified name or equivalent for field.</param>
        /// <param name="value">Optional initial date. If not provided, the default value is current date.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string DateInit(string attr, string value, string comment = null)
        {
            return AssignmentTypeInit(attr, string.IsNullOrEmpty(value) ? GetStringFromDateTime(DateTime.Now, false) : value, comment);
        }

        /// <summary>
        /// Initialization code generation for Collection GeneXus data types (SDT structure inside a SDT or basic type attribute).
        /// </summary>
        /// <param name="collectionlevel">Collection to build a DP for.</param>
        /// <param name="value">Optional initialization value.</param>
        /// <param name="separator">Separator for the elements in the collection.</param>
        /// <returns>Initialization code.</returns>
        internal static string CollectionInit(SDTLevelDTO collectionlevel, string value, char separator)
        {
            if (GeneXusWrapper.Helper.IsBasic_eDBType(collectionlevel.Type))
            {
                var itemLevel = collectionlevel.Copy(includeLevels: true);

                // The Flatnames messes up the naming of the attributes in Stubs, so we must change the copied version
                itemLevel.Name = string.IsNullOrEmpty(collectionlevel.SDTCollectionItemName)
                    ? "Item"
                    : collectionlevel.SDTCollectionItemName;
                itemLevel.IsCollection = false;

                string collectionItem;

                if (!string.IsNullOrEmpty(value))
                {
                    if (value.StartsWith("[") && value.EndsWith("]"))
                    {
                        value = value.Remove(value.Length - 1, 1).Remove(0, 1);
                    }

                    if (string.IsNullOrEmpty(value))
                    {
                        collectionItem = collectionlevel.Name + "\n{\n// Empty collection\n}\n";
                    }
                    else if (value.Contains(separator))
                    {
                        List<string> itemValues = value.Split(separator).ToList();
                        var builder = new StringBuilder(collectionlevel.Name + "\n{\n");
                        foreach (var itemValue in itemValues)
                        {
                            builder.AppendLine(DataPool.GetInitializationCodeForAttribute(itemLevel, itemValue, ','));
                        }

                        builder.AppendLine("}");
                        collectionItem = builder.ToString();
                    }
                    else
                    {
                        collectionItem = collectionlevel.Name + "\n{\n" +
                                         DataPool.GetInitializationCodeForAttribute(itemLevel, value, ',') + "\n}\n";
                    }
                }
                else
                {
                    collectionItem = collectionlevel.Name + "\n{\n" +
                                     DataPool.GetInitializationCodeForAttribute(itemLevel, value, ',') + "// Add more items to collection here\n}\n";
                }

                return collectionItem;
            }

            if (collectionlevel.Type == eDBType.GX_SDT)
            {
                // Return the initialization code for an SDT collection, something like this:
                //     Id.Name
                //     {
                //       Item
                //       {
                //         Name = "First"
                //       }
                //       Item
                //       {
                //         Name = "Second"
                //       }
                //     }
                return GenUtils.StructTypeInit(
			collectionlevel.Name,
			GenUtils.SDTInit(collectionlevel));
            }

            return collectionlevel.Name + "\n{\nItem\n{\n// Initialize collection item here\n// ...\n}\n// Add more items to collection here\n}\n";
        }

        /// <summary>
        /// Initialization code in the form of a structure is generated for the given sdt level.
        /// </summary>
        /// <param name="sourcelevel">SDT Level to build a structure initialization code.</param>
        /// <returns>Initialization code.</returns>
        internal static string SDTInit(SDTLevelDTO sourcelevel)
        {
            if (sourcelevel == null)
            {
                return string.Empty;
            }

            var returnValue = new StringBuilder();
            if (sourcelevel.IsCollection || sourcelevel.IsSDTCollection)
            {
                var sdtItemName = string.IsNullOrEmpty(sourcelevel.SDTCollectionItemName)
                                      ? "Item"
                                      : sourcelevel.SDTCollectionItemName;

                returnValue.AppendLine(sdtItemName + "\n{");
            }

            foreach (var level in sourcelevel.Levels)
            {
                returnValue.AppendLine(DataPool.GetInitializationCodeForAttribute(level, null, ','));
            }

            if (sourcelevel.IsCollection || sourcelevel.IsSDTCollection)
            {
                returnValue.AppendLine("}");
            }

            return returnValue.ToString();
        }

        /// <summary>
        /// Initialization code generation for attribute that get values from Enum domain.
        /// </summary>
        /// <param name="attrName">Attribute name.</param>
        /// <param name="domainName">Qualified name of domain.</param>
        /// <param name="enumName">Assigned Enum value.</param>
        /// <returns>Initialization code.</returns>
        internal static string DomainEnumInit(string attrName, string domainName, string enumName)
        {
            return $"{attrName} = {domainName}.{enumName}";
        }

        /// <summary>
        /// Initialization code generation for attribute that get values from domain.
        /// </summary>
        /// <param name="attrName">Attribute name.</param>
        /// <param name="value">Assigned value.</param>
        /// <returns>Initialization code.</returns>
        internal static string DomainInit(string attrName, string value)
        {
            return $"{attrName} = {value}";
        }

        /// <summary>
        /// Auxiliary initialization code generation for assignments (e.g. "Field = x").
        /// </summary>
        /// <param name="attrName">Qualified name or equivalent for field.</param>
        /// <param name="value">Value to assign to the attribute.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string AssignmentTypeInit(string attrName, string value, string comment = null)
        {
            if (!string.IsNullOrEmpty(comment))
            {
                return attrName + " = " + value + " // " + comment;
            }

            return attrName + " = " + value;
        }

        /// <summary>
        /// Auxiliary initialization code generation for SDTs and Collections (e.g. "SDT {content}").
        /// </summary>
        /// <param name="field">Qualified name or equivalent for field.</param>
        /// <param name="content">Inner initialization code for the SDT structure (code inside the brackets).</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code.</returns>
        internal static string StructTypeInit(string field, string content, string comment = null)
        {
            comment = string.IsNullOrEmpty(comment) ? string.Empty : " // " + comment + "\n";
            content = content ?? string.Empty;
            return field + "\n{\n" + comment + content + (content.EndsWith("\n") ? string.Empty : "\n") + "}";
        }

        private static void ValidateTestCaseID(string dataProviderSource)
        {
            if (!dataProviderSource.Contains(Common.Misc.Constants.TestCaseID))
            {
                throw new Exception(string.Format(Evvidex.GXtest.Common.Messages.FieldTestCaseIdNotFound, Common.Misc.Constants.TestCaseID));
            }
        }

        private static bool AssertionErrorMessageIsValid(Assertion assertion)
        {
            return !string.IsNullOrEmpty(assertion.ErrorMsg) &&
                   assertion.ErrorMsg.Contains(':') &&
                   assertion.ErrorMsg.Split(':')[0].Contains('.');
        }

        private static void ValidateMatches(List<string> matches, AssertionData assertionData, string dataProviderName)
        {
            if (matches.Count == 0)
            {
                throw new Exception(string.Format(Evvidex.GXtest.Common.Messages.NoTestCaseIdFoundInDP, assertionData.TestCaseId, dataProviderName));
            }

            if (matches.Count > 1)
            {
                throw new Exception(string.Format(Evvidex.GXtest.Common.Messages.MultipleTestCaseIdFound, assertionData.TestCaseId, dataProviderName));
            }
        }

        /// <summary>
        /// Initialization code generation for basic GeneXus data types.
        /// </summary>
        /// <param name="type">Data type of the field.</param>
        /// <param name="attrName">Qualified name or equivalent for field.</param>
        /// <param name="value">Optional initial value.</param>
        /// <param name="comment">Optional comment to display in the same line of code.</param>
        /// <returns>Initialization code, or an empty string for unsupported types.</returns>
        internal static string BasicTypeInit(eDBType type, string attrName, string value, string comment = null)
        {
            switch (type)
            {
                case eDBType.AUDIO:
                    return StructTypeInit(attrName, CharacterInit("AudioURI", "Audio URI"), comment);

                case eDBType.Boolean:
                    return BooleanInit(attrName, value, comment);

                case eDBType.CHARACTER:
                case eDBType.VARCHAR:
                case eDBType.LONGVARCHAR:
                case eDBType.BINARY:
                    return CharacterInit(attrName, value);

                case eDBType.DATE:
                    return DateInit(attrName, value, comment);

                case eDBType.DATETIME:
                    return DateTimeInit(attrName, value, comment);

                case eDBType.BITMAP:
                    return StructTypeInit(attrName, CharacterInit("ImageURI", "Image URI"), comment);

                case eDBType.BINARYFILE:
                    return StructTypeInit(attrName, CharacterInit("FileURI", "File URI"), comment);

                case eDBType.GUID:
                    return AssignmentTypeInit(attrName, "GUID.FromString('" + value + "')", comment);

                case eDBType.NUMERIC:
                    return NumericInit(attrName, value, comment);

                case eDBType.VIDEO:
                    return StructTypeInit(attrName, CharacterInit("VideoURI", "Video URI"), comment);

                default:
                    return string.Empty;
            }
        }

        private static string BuildValue(string assertionErrorMessage, string assertionValue, SDTLevelDTO level)
        {
            AssertionData assertionData = new AssertionData(assertionErrorMessage);

            string finalValue = assertionValue;
            bool assignKBValue = false;
            if (level.EnumValues.ContainsValue(assertionValue))
            {
                assignKBValue = true;
                finalValue = level.EnumValues.First(item => item.Value == assertionValue).Key;
            }
            else
            {
                ConsoleLog.AddWarningMessage(string.Format(Messages.InvalidValueForEnum, assertionValue, level.DomainName), "");
            }

            if (!assignKBValue)
            {
                return assertionData.FieldToModify + " = '" + finalValue + "'";
            }

            return assertionData.FieldToModify + " = " + level.DomainName + "." + finalValue;
        }

        /// <summary>
        /// Replace expected values per obtained for an SDT.
        /// </summary>
        public static string ReplaceExpectedValuesByObtainedOnes(List<Assertion> assertions, DataProvider dataProvider)
        {
            string dataProviderSouceCode = dataProvider.DataProviderSource.Source.Trim();

            ValidateTestCaseID(dataProviderSouceCode);

            SDT outputSDT = ObjectHandler.GetOutputSDT(dataProvider);

            Evvidex.GXtest.Common.Utils.Utils.NullCheckObjectAndThrowException(outputSDT, Evvidex.GXtest.Common.Messages.DataProviderHasNoSDTOutput);
            List<string> dpByTestCase = dataProviderSouceCode.Split(new[] { outputSDT.Name }, StringSplitOptions.RemoveEmptyEntries).ToList();
            List<Assertion> assertionsWithErrorMessage = assertions.Where(item => AssertionErrorMessageIsValid(item)).ToList();

            if (assertionsWithErrorMessage.Count == 0)
            {
                throw new Exception(Messages.SetAsExpectedNoValidAssertions);
            }

            foreach (var item in assertionsWithErrorMessage)
            {
                var assertionData = new AssertionData(item.ErrorMsg);

                // Matches match parent test case
                Regex testCaseIdRegex = new Regex("TestCaseId\\s*=\\s*" +
                                                  "('" + assertionData.TestCaseId + "'|\"" + assertionData.TestCaseId + "\")");
                List<string> matches = dpByTestCase.FindAll(x => testCaseIdRegex.IsMatch(x));

                ValidateMatches(matches, assertionData, dataProvider.QualifiedNameString);

                int elementReplaced = dpByTestCase.IndexOf(matches[0]);

                string replacementSource = string.Empty;
                string replacementTarget = string.Empty;

                SDTLevelDTO level = SDTHelper.GetLevelDTO(outputSDT, assertionData.FieldToModify);

                if (level.IsCollection)
                {
                    replacementSource = StringUtils.MatchObject(assertionData.FieldToModify, matches[0]);
                    replacementTarget = assertionData.FieldToModify + Environment.NewLine + SDTHelper.GetGXCodeFromJSon(item.Obtained, level);
                }
                else if (level.IsEnumerated)
                {
                    replacementSource = BuildValue(item.ErrorMsg, item.Expected, level);
                    replacementTarget = BuildValue(item.ErrorMsg, item.Obtained, level);
                }
                else if (item.Type == AssertionType.Numeric || item.Type == AssertionType.Boolean || item.Type == AssertionType.Guid)
                {
                    replacementSource = StringUtils.MatchSimpleField(assertionData.FieldToModify, matches[0]);
                    replacementTarget = assertionData.FieldToModify + " = " + item.Obtained;
                }
                else if (item.Type == AssertionType.String)
                {
                    var returnValue = FindStringReplacements(level, item, assertionData, matches[0]);

                    replacementSource = returnValue.Item1;
                    replacementTarget = returnValue.Item2;
                }
                else if (item.Type == AssertionType.Array)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(replacementTarget))
                {
                    continue;
                }

                string processedDataProvider;

                if (string.IsNullOrEmpty(replacementSource) || !matches[0].Contains(replacementSource))
                {
                    var matchedTestCaseIndex = matches[0].LastIndexOf('}');

                    processedDataProvider =
                        matches[0].Substring(0, matchedTestCaseIndex)
                        + replacementTarget + "\n"
                        + matches[0].Substring(matchedTestCaseIndex);
                }
                else
                {
                    processedDataProvider = matches[0].Replace(replacementSource, replacementTarget);
                }

                dpByTestCase[elementReplaced] = processedDataProvider;
            }

            if (dpByTestCase[0].Trim().Equals("//"))
            {
                return string.Join(outputSDT.Name, dpByTestCase);
            }

            return outputSDT.Name + string.Join(outputSDT.Name, dpByTestCase);
        }

        private static Tuple<string, string> FindStringReplacements(SDTLevelDTO level, Assertion assertion, AssertionData assertionData, string matchedTestCase)
        {
            string replacementSource = string.Empty;
            string replacementTarget = string.Empty;
            switch (level.Type)
            {
                case eDBType.DATE:
                case eDBType.DATETIME:
                {
                    DateTime expectedDate, obtainedDate;

                    if (DateTime.TryParse(assertion.Expected, Thread.CurrentThread.CurrentUICulture, DateTimeStyles.AdjustToUniversal, out expectedDate)
                        && DateTime.TryParse(assertion.Obtained, Thread.CurrentThread.CurrentUICulture, DateTimeStyles.AdjustToUniversal, out obtainedDate))
                    {
                        replacementSource = StringUtils.MatchSimpleField(assertionData.FieldToModify, matchedTestCase);
                        replacementTarget = assertionData.FieldToModify + " = " + GetStringFromDateTime(obtainedDate, assertion.Obtained.Contains(":"));
                    }
                    else if (DateTime.TryParse(assertion.Obtained, Thread.CurrentThread.CurrentUICulture, DateTimeStyles.AdjustToUniversal, out obtainedDate))
                    {
                        replacementSource = string.Empty;
                        replacementTarget = assertionData.FieldToModify + " = " + GetStringFromDateTime(obtainedDate, assertion.Obtained.Contains(":"));
                    }
                    break;
                }

                case eDBType.GUID:
                {
                    Guid expectedGuid, obtainedGuid;
                    if (Guid.TryParse(assertion.Expected, out expectedGuid) && Guid.TryParse(assertion.Obtained, out obtainedGuid))
                    {
                        replacementSource = StringUtils.MatchSimpleField(assertionData.FieldToModify, matchedTestCase);
                        replacementTarget = assertionData.FieldToModify + " = " + "GUID.FromString('" + assertion.Obtained + "')";
                    }
                    break;
                }

                case eDBType.BITMAP:
                case eDBType.AUDIO:
                case eDBType.VIDEO:
                case eDBType.GX_SDT:
                {
                    replacementSource = StringUtils.MatchObject(assertionData.FieldToModify, matchedTestCase);
                    replacementTarget = assertionData.FieldToModify + Environment.NewLine + SDTHelper.GetGXCodeFromJSon(assertion.Obtained, level);
                    break;
                }

                default:
                {
                    replacementSource = StringUtils.MatchSimpleField(assertionData.FieldToModify, matchedTestCase);
                    replacementTarget = assertionData.FieldToModify + " = " + "'" + assertion.Obtained + "'";
                    break;
                }
            }

            return new Tuple<string, string>(replacementSource, replacementTarget);
        }

        public static List<List<string>> RandomCombination(List<List<string>> dataComb, uint count)
        {
            dataComb.ForEach((l) => ListUtils.Shuffle(l));

            var ret = new List<List<string>>((int)count);
            for (int j = 0; j < count; j++)
            {
                var tuple = new List<string>();
                foreach (var item in dataComb)
                {
                    tuple.Add(item[j % item.Count]);
                }

                ret.Add(tuple);
            }

            return ret;
        }

        internal static List<List<T>> CartesianProduct<T>(IEnumerable<IEnumerable<T>> values)
        {
            if (values == null)
            {
                return null;
            }

            IEnumerable<IEnumerable<T>> emptyProduct = new[] { Enumerable.Empty<T>() };
            return values.Aggregate(emptyProduct, (accumulator, sequence) =>
                from accseq in accumulator
                from item in sequence
                select accseq.Concat(new[] { item })
            ).Select(i => i.ToList()).ToList();
        }

        internal static List<List<string>> PairwiseCombination(List<List<string>> values)
        {
            if (values == null || values.Count <= 1)
            {
                return values;
            }

            return Pairwise.GenerateDataSets(values, string.Empty);
        }

        // TestCaseID, Field, Value
        private struct AssertionData
        {
            public AssertionData(string assertionMessage)
            {
                if (string.IsNullOrEmpty(assertionMessage) || !assertionMessage.Contains(':'))
                {
                    throw new ArgumentException("Assertion message is empty or does not follow the required format");
                }

                string assertionCriteria = assertionMessage.Split(':')[0];
                TestCaseId = assertionCriteria.Split('.')[0];
                FieldToModify = assertionCriteria.Split('.')[1];
            }

            public string TestCaseId { get; set; }

            public string FieldToModify { get; set; }
        }
    }
}
