/*
 * Produces fragments of generated source text for test data: "name = value" assignments with typed
 * defaults, brace blocks for structures and collections, and date literals in #yyyy-mm-dd# form.
 * It also rewrites a data provider's source so that the expected values in failed assertions
 * become the obtained ones. Separate helpers build value combinations: random, full cartesian, or
 * pairwise. Most init helpers end in AssignmentTypeInit, which writes "name = value" and an
 * optional trailing "// comment".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvidex.GXtest.BL.GeneXusWrapper;
using Evvidex.GXtest.BL.Objects;
using Evvidex.GXtest.BL.TestGen;
using Evvidex.GXtest.Common;
using Evvidex.GXtest.Common.Utils;
using Artech.Architecture.Common.Objects;
using Artech.Genexus.Common;
using Artech.Genexus.Common.CustomTypes;
using Artech.Genexus.Common.Objects;
using Artech.Genexus.Common.Parts;
using Artech.Common.Properties;
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;

namespace Evvidex.GXtest.BL.Utils
{
    public class GenUtils
    {
        private const string DefaultString = "''";
        private const string DefaultNumeric = "0";
        private const string DefaultBool = "false";

        /// <summary>
        /// Year is zero-padded to four digits, month and day to two; with includeTime, a space and
        /// 24-hour HH:mm:ss are added. The result is wrapped in '#' delimiters.
        /// </summary>
        public static String GetStringFromDateTime(DateTime date, Boolean includeTime)
        {
            var s = String.Format("{0:0000}-{1:00}-{2:00}", date.Year, date.Month, date.Day);
            if (includeTime)
            {
                s += String.Format(" {0:00}:{1:00}:{2:00}", date.Hour, date.Minute, date.Second);
            }
            return "#" + s + "#";
        }

        /// <summary>
        /// A non-empty value is wrapped in single quotes; null or empty falls back to the two-quote
        /// literal.
        /// </summary>
        internal static string CharacterInit(string field, string value = null, string comment = null)
        {
            if (!String.IsNullOrEmpty(value))
            {
                return AssignmentTypeInit(field, "'" + value + "'", comment);
            }
            return AssignmentTypeInit(field, DefaultString, comment);
        }
        internal static string BooleanInit(string field, string value = null, string comment = null)
        {
            if (!String.IsNullOrEmpty(value))
            {
                return AssignmentTypeInit(field, value, comment);
            }
            return AssignmentTypeInit(field, DefaultBool, comment);
        }
        internal static string NumericInit(string attr, string number = null, string comment = null)
        {
            // An attribute named ExpectedStatusCode always gets 200, even when a number was passed
            // in.
            number = "ExpectedStatusCode".Equals(attr) ? "200" : number;
            if (!String.IsNullOrEmpty(number))
            {
                return AssignmentTypeInit(attr, number, comment);
            }
            return AssignmentTypeInit(attr, DefaultNumeric, comment);
        }
        /// <summary>
        /// Empty or null value falls back to the current local time including hours, minutes and
        /// seconds; DateInit below uses the date part only.
        /// </summary>
        internal static string DateTimeInit(string attr, string value, string comment = null)
        {
            return AssignmentTypeInit(attr, String.IsNullOrEmpty(value) ? GetStringFromDateTime(DateTime.Now, true) : value, comment);
        }

        internal static string DateInit(string attr, string value, string comment = null)
        {
            return AssignmentTypeInit(attr, String.IsNullOrEmpty(value) ? GetStringFromDateTime(DateTime.Now, false) : value, comment);
        }
        /// <summary>
        /// For a basic element type, builds "Name\n{\n...\n}\n" with one item line per value, made
        /// from a copy renamed "Item" with IsCollection cleared so the collection level itself is
        /// not changed. Example: "[1;2]" with separator ';' loses its brackets, splits into "1" and
        /// "2", and yields two item lines. Non-basic element types always get a placeholder
        /// skeleton.
        /// </summary>
        internal static string CollectionInit(SDTLevelDTO collectionlevel, string value, char separator)
        {
            if (Helper.IsBasic_eDBType(collectionlevel.Type))
            {
                var copyOfLevel = collectionlevel.Copy();
                copyOfLevel.Name = "Item";
                copyOfLevel.IsCollection = false;
                if(!string.IsNullOrEmpty(value))
                {
                    if (value.StartsWith("[") && value.EndsWith("]"))
                    {
                        value = value.Remove(value.Length - 1, 1).Remove(0, 1);
                    }
                    // Input "[]" is empty once the brackets are stripped, which yields a block
                    // holding only the empty-collection comment.
                    if (string.IsNullOrEmpty(value))
                    {
                        return collectionlevel.Name + "\n{" + "\n// Empty collection" + "\n}" + "\n";
                    }
                    else if (value.Contains(separator))
                    {
                        List<string> valueItems = value.Split(separator).ToList();
                        StringBuilder stb = new StringBuilder(collectionlevel.Name + "\n{" + "\n");
                        foreach (string item in valueItems)
                        {
                            // Each item is initialized with ',' as separator, whatever separator
                            // split the list.
                            stb.AppendLine(DataPool.GetInitializationCodeForAttribute(copyOfLevel, item, ','));
                        }
                        stb.AppendLine("}");
                        return stb.ToString();
                    }
                    else
                    {
                        return collectionlevel.Name + "\n{" + "\n" + DataPool.GetInitializationCodeForAttribute(copyOfLevel, value, ',') + "\n" + "}" + "\n";
                    }

                }
                else
                {
                    // A null or empty value yields one default-initialized item followed by a
                    // placeholder comment for more items.
                    return collectionlevel.Name + "\n{" + "\n" + DataPool.GetInitializationCodeForAttribute(copyOfLevel, value, ',') + "// Add more items to collection here" + "\n}" + "\n";
                }
            }
            else
            {
                return collectionlevel.Name + "\n{" +
                "\nItem" +
                "\n{" +
                "\n// Initialize collection item here" +
                "\n// ..." +
                "\n}" +
                "\n// Add more items to collection here" +
                "\n}" +
                "\n";
            }
        }
        internal static string DomainEnumInit(string attrName, string domainName, string enumName)
        {
            return attrName + " = " + domainName + "." + enumName;  // Return code to set attribute to Domain enum
        }
        internal static string DomainInit(string attrName, string value)
        {
            return attrName + " = " + value;  // Return code to set attribute to value
        }

        internal static string AssignmentTypeInit(string attrName, string value, string comment = null)
        {
            if (!string.IsNullOrEmpty(comment))
            {
                return attrName + " = " + value + " // " + comment;  // Return code to set attribute to value, with a comment at the end of the line
            }
            else
            {
                return attrName + " = " + value;  // Return code to set attribute to value
            }
        }

        /// <summary>
        /// The comment goes after the opening brace. A newline before the closing brace is added
        /// only when the content does not already end with one. Example: field "X" and content "A =
        /// 1" give "X\n{\nA = 1\n}". Null content gives an empty block.
        /// </summary>
        internal static string StructTypeInit(string field, string content, string comment = null)
        {
            comment = String.IsNullOrEmpty(comment) ? String.Empty : " // " + comment;
            content = content ?? String.Empty;
            return !content.EndsWith("\n") ?
                field + "\n{" + comment + "\n" + content + "\n}" :
                field + "\n{" + comment + "\n" + content + "}";
        }

        /// <summary>
        /// The source is split on each occurrence of the output SDT name, one segment per item. For
        /// each assertion message of the form "caseId.member: ...", it finds the single segment
        /// containing TestCaseId = 'caseId' and swaps the expected assignment of that member for
        /// the obtained one. It throws when TestCaseId is absent from the source or when zero or
        /// several segments match. The edited segments and the SDT name go to ListUtils.ToString,
        /// and the SDT name is put in front of the result.
        /// </summary>
        public static string ReplaceExpectedValuesByObtainedOnes(List<Common.Results.Assertion> assertions, DataProvider dataProvider)
        {
            var dataProviderString = dataProvider.DataProviderSource.Source.Trim();
            if (!dataProviderString.Contains("TestCaseId"))
            {
                throw new Exception(string.Format(Messages.FieldTestCaseIdNotFound, "TestCaseId"));
            }
            var sdt = (SDT)((KBObjectReference)dataProvider.GetPropertyValue<DataProviderOutputReference>("OutputSDT")).GetKBObject(dataProvider.Model);
            // Plain substring split: the SDT name also splits wherever it appears inside other
            // text, and empty segments are dropped.
            List<string> customDataList = new List<string>(dataProviderString.Split(new string[] { sdt.Name }, StringSplitOptions.RemoveEmptyEntries));

            foreach (var assertion in assertions)
            {
                // Example message "TC1.Amount: ..." gives entity "TC1.Amount", then case "TC1" and
                // member "Amount"; messages without ':' or '.' are ignored.
                if (!string.IsNullOrEmpty(assertion.ErrorMsg) && assertion.ErrorMsg.Contains(':'))
                {
                    var failEntityName = assertion.ErrorMsg.Split(':')[0];
                    if (failEntityName.Contains('.'))
                    {
                        var testCaseId = failEntityName.Split('.')[0];
                        // The closing quote is part of the pattern, so case "TC1" does not match a
                        // segment holding 'TC10'.
                        List<string> testCaseIds = customDataList.FindAll(x => x.Contains("TestCaseId = '" + testCaseId + "'"));
                        if (testCaseIds.Count == 0)
                        {
                            throw new Exception(string.Format(Messages.NoTestCaseIdFoundInDP, testCaseId, dataProvider.Name));
                        }
                        else if (testCaseIds.Count > 1)
                        {
                            throw new Exception(string.Format(Messages.MultipleTestCaseIdFound, testCaseId, dataProvider.Name));
                        }
                        var stringToReplace = failEntityName.Split('.')[1];
                        var index = customDataList.IndexOf(testCaseIds[0]);
                        var replaceThis = string.Empty;
                        var forThis = "";
                        // Text types swap the literal "member = expected" for "member = obtained";
                        // if the source does not contain that exact text, Replace changes nothing.
                        if (assertion.Type == AssertionType.Character || assertion.Type == AssertionType.Text_blob || assertion.Type == AssertionType.Varchar)
                        {
                            replaceThis = stringToReplace + " = " + assertion.Expected;
                            forThis = stringToReplace + " = " + assertion.Obtained;
                        }
                        else if (assertion.Type == AssertionType.Date)
                        {
                            // The member's declared type in the SDT, not the assertion type,
                            // decides how the literal is rebuilt.
                            var sdtLevel = SDTHelper.GetLevelDTO(sdt, stringToReplace);
                            switch (sdtLevel.Type)
                            {
                                case eDBType.DATE:
                                case eDBType.DATETIME:
                                    if (DateTime.TryParse(assertion.Expected, out DateTime dateExpected) && DateTime.TryParse(assertion.Obtained, out DateTime dateObtained))
                                    {
                                        // Time is kept only when the original string contains ':',
                                        // so a date-only value stays date-only; if either value
                                        // fails to parse, nothing is replaced.
                                        replaceThis = stringToReplace + " = " + GetStringFromDateTime(dateExpected, assertion.Expected.Contains(":"));
                                        forThis = stringToReplace + " = " + GetStringFromDateTime(dateObtained, assertion.Obtained.Contains(":"));
                                    }
                                    break;
                                case eDBType.GUID:
                                    if (Guid.TryParse(assertion.Expected, out Guid guidExpected) && Guid.TryParse(assertion.Obtained, out Guid guidObtained)){
                                        // An empty expected GUID is matched as the FromString call
                                        // with an empty quoted argument.
                                        if(Guid.Empty == guidExpected)
                                        {
                                            replaceThis = stringToReplace + " = GUID.FromString(''" + ")";
                                        }
                                        else
                                        {
                                            replaceThis = stringToReplace + " = GUID.FromString('" + assertion.Expected + "')";
                                        }
                                        forThis = stringToReplace + " = GUID.FromString('" + assertion.Obtained + "')";
                                    }
                                    break;
                                case eDBType.GX_SDT:
                                    // Nested structures replace the whole member block matched in
                                    // the segment with the member name followed by code generated
                                    // from the obtained JSON.
                                    replaceThis = StringUtils.MatchObject(stringToReplace, testCaseIds[0]);
                                    forThis = stringToReplace + Environment.NewLine + SDTHelper.GetGXCodeFromJSon(assertion.Obtained);
                                    break;
                                default:
                                    replaceThis = stringToReplace + " = '" + assertion.Expected + "'";
                                    forThis = stringToReplace + " = '" + assertion.Obtained + "'";
                                    break;
                            }
                        }
                        else if(assertion.Type == AssertionType.Attribute)
                        {
                            continue;
                        }
                        // Attribute assertions, assertion types outside these branches, and values
                        // that failed to parse all leave this empty, so the assertion is skipped.
                        if (string.IsNullOrEmpty(replaceThis))
                        {
                            continue;
                        }
                        // Replacement is confined to the one matched segment, where every
                        // occurrence is replaced.
                        string itemNew = testCaseIds[0].Replace(replaceThis, forThis);
                        customDataList[index] = itemNew;
                    }
                }
            }

            return sdt.Name + ListUtils.ToString(customDataList, sdt.Name);
        }

        /// <summary>
        /// Each of count rows picks one value per list at random, independently, so rows can
        /// repeat. Count 0 gives an empty list, and an empty inner list makes the index lookup
        /// throw.
        /// </summary>
        internal static List<List<string>> RandomCombination(List<List<string>> dataComb, uint count)
        {
            var random = new Random();
            var result = new List<List<string>>((int)count);
            for (int i = 0; i < count; ++i)
            {
                var value = new List<string>();
                foreach (var values in dataComb)
                {
                    value.Add(values[random.Next(values.Count)]);
                }
                result.Add(value);
            }
            return result;
        }

        /// <summary>
        /// Folds from a single empty sequence, and each list multiplies the combinations. Example:
        /// [[a,b],[1,2]] gives [a,1], [a,2], [b,1], [b,2]. An empty inner list gives no
        /// combinations, an empty outer list gives one empty combination, and null gives null.
        /// </summary>
        internal static List<List<T>> CartesianProduct<T>(IEnumerable<IEnumerable<T>> values)
        {
            if (values == null) return null;
            IEnumerable<IEnumerable<T>> emptyProduct = new[] { Enumerable.Empty<T>() };
            return values.Aggregate(
            emptyProduct,
            (accumulator, sequence) =>
            from accseq in accumulator
            from item in sequence
            select accseq.Concat(new[] { item }))
            .Select(i => i.ToList()).ToList();
        }

        internal static List<List<string>> PairwiseCombination(List<List<string>> values)
        {
            // Null, empty or single-list input is returned as the same instance without generating
            // combinations.
            if (values == null || values.Count <= 1) return values;
            return Pairwise.GenerateDataSets(values, string.Empty);
        }
    }
}
