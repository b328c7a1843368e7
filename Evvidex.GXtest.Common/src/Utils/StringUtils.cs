/*
 * Static text helpers that share no state, grouped by task. GetStringType sniffs JSON, XML or
 * plain text, and MatchObject and MatchSimpleField pull a brace block or a one-line definition out
 * of a test case with regexes. Another group reindents, strips or adds comments line by line, and
 * there are helpers to format numbers, time spans, paths and key=value lists and to locate the
 * first difference between two texts. Call lookup flows FindFunctionInvocation →
 * FindFunctionCallsAndParameters (balanced-parenthesis regex, SplitParameters,
 * GetPositionInSourceCode) → Rank/AreEquivalentLiterals, and the single best-scoring call site
 * wins.
 */
using Evvidex.GXtest.Common.Misc;
using static Evvidex.GXtest.Common.Misc.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Evvidex.GXtest.Common.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// JSON is judged only by the first and last characters with no trimming, so " {a}" is not
        /// JSON; anything else falls to XmlUtils.IsXMLFormatted and then PLAIN. A null input throws
        /// on StartsWith.
        /// </summary>
        public static StringType GetStringType(string inputString)
        {
            if ((inputString.StartsWith("{") && inputString.EndsWith("}")) ||
                (inputString.StartsWith("[") && inputString.EndsWith("]")))
            {
                return StringType.JSON;
            }
            else if (XmlUtils.IsXMLFormatted(inputString))
                return StringType.XML;

            return StringType.PLAIN;
        }

        public static string MatchObject(string targetField, string testCaseString)
        {
            string result = string.Empty;
            // targetField is placed in the pattern as raw regex text; the first match runs from it
            // across any newline, tab or CR characters to the first '{' and then only up to the
            // first '}'.
            Regex regexObject = new Regex(targetField + @"[\n\t\r]*{[^}]*}", RegexOptions.Multiline);
            if (regexObject.IsMatch(testCaseString))
            {
                result = regexObject.Match(testCaseString).Value;
                // Drops trailing '}' characters while closers outnumber openers.
                while (result.Count(x => x == '{') < result.Count(y => y == '}'))
                {
                    result = result.Remove(result.LastIndexOf('}'));
                }
                // Each pass escapes the current result and rematches it from the start of
                // testCaseString, extending to the next '}'; e.g. "Data{ a{ b }" has two '{' and
                // one '}', so it grows to "Data{ a{ b } c }". If the extended pattern finds
                // nothing, the result becomes empty (0 = 0) and the loop stops.
                while (result.Count(x => x == '{') > result.Count(y => y == '}'))
                {
                    Regex regexObjectExtended = new Regex(Regex.Escape(result) + @"[\n\t\r]*[^}]*}", RegexOptions.Multiline);
                    result = regexObjectExtended.Match(testCaseString).Value;
                }
                // Cuts anything after the last '}'; for an empty result LastIndexOf gives -1, so
                // Remove(0) keeps it empty.
                if (!result.EndsWith("}"))
                {
                    result = result.Remove(result.LastIndexOf('}') + 1);
                }
            }
            return result;
        }


        /// <summary>
        /// Reindents brace-structured code with one tab per open brace and ignores the original
        /// indentation. For example "A{\nb\n}" becomes "A{", "\tb", "}". Comment lines never change
        /// the level.
        /// </summary>
        public static string TabulateDataProviderSourceCode(string code, bool tabComments = false)
        {
            // Text with no '{' is returned as given, which also guarantees at least one line was
            // appended before the final newline is removed.
            if (!code.Contains("{"))
            {
                return code;
            }
            StringBuilder sb = new StringBuilder();
            int level = 0;
            string[] lines = code.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            bool multiline = false;
            foreach (string line in lines)
            {
                if (string.IsNullOrEmpty(line))
                {
                    sb.AppendLine();
                }
                else if (IsCommentLine(line, out bool mult) || multiline)
                {
                    if (tabComments)
                    {
                        // With tabComments the comment is moved to the current code level;
                        // otherwise its own indentation is kept.
                        var tabulatedLine = new string('\t', level) + line.Trim().Trim(new char[] { '\t' });
                        sb.AppendLine(tabulatedLine);
                    }
                    else
                    {
                        sb.AppendLine(line);
                    }
                    if (mult)
                    {
                        multiline = true;
                    }
                    if (multiline && line.Contains("*/"))
                    {
                        multiline = false;
                    }
                }
                else
                {
                    string trimmedLine = line.Trim().Trim(new char[] { '\t' });
                    // A closing line is dedented before it is written, while an opening line
                    // raises the level only for the lines after it. This assumes the braces
                    // balance, since a '}' at level 0 would make the tab count negative.
                    if (trimmedLine.StartsWith("}"))
                    {
                        level--;
                    }
                    string tabulatedLine = new string('\t', level) + trimmedLine;

                    if (trimmedLine.EndsWith("{"))
                    {
                        level++;
                    }
                    sb.AppendLine(tabulatedLine);
                }
            }
            // Removes the newline that AppendLine added after the last line.
            sb.Remove(sb.Length - Environment.NewLine.Length, Environment.NewLine.Length);
            return sb.ToString();
        }

        /// <summary>
        /// Single-pass state machine with four modes: line comment, block comment, quoted string
        /// and plain code. It drops comment text but keeps every newline, with its preceding '\r',
        /// so line numbers stay the same. For example "a; // x\r\nb" becomes "a; \r\nb".
        /// </summary>
        public static string RemoveComments(string sourceCode)
        {
            var s = new StringBuilder();
            bool slComment = false;
            bool mlComment = false;
            bool str = false;
            char prevChar = '\0';
            char stringStart = '\0';

            for (int idx = 0; idx < sourceCode.Length; idx++)
            {
                char ch = sourceCode[idx];
                if (slComment)
                {
                    if (ch == '\n')
                    {
                        // Inside a comment the '\r' was skipped when read, so it is restored here
                        // together with the '\n'.
                        if (prevChar == '\r')
                        {
                            s.Append(prevChar);
                        }

                        slComment = false;
                        s.Append(ch);
                    }
                }
                else if (mlComment)
                {
                    if (prevChar == '*' && ch == '/')
                    {
                        mlComment = false;
                    }

                    if (ch == '\n')
                    {
                        if (prevChar == '\r')
                        {
                            s.Append(prevChar);
                        }
                        s.Append(ch);
                    }
                }
                else if (str)
                {
                    s.Append(ch);
                    // A quote closes the string only if it matches the opening quote and is not
                    // preceded by a backslash; comment markers inside strings are copied as text.
                    if (ch == stringStart && prevChar != '\\')
                    {
                        str = false;
                    }
                }
                else if (prevChar == '/' && ch == '/')
                {
                    slComment = true;
                    // The first '/' was already appended as plain code, so it is taken back once
                    // the second character shows a comment.
                    s.Remove(s.Length - 1, 1);
                }
                else if (prevChar == '/' && ch == '*')
                {
                    mlComment = true;
                    s.Remove(s.Length - 1, 1);
                }
                else if (ch == '"' || ch == '\'')
                {
                    stringStart = ch;
                    str = true;
                    s.Append(ch);
                }
                else
                {
                    s.Append(ch);
                }
                prevChar = ch;
            }
            return s.ToString();
        }


        public static bool IsCommentLine(string line, out bool multiline)
        {
            multiline = false;
            line = line.Trim().Trim(new char[] { '\t' });
            if (line.StartsWith("//"))
            {
                return true;
            }
            else if (line.StartsWith("/*"))
            {
                multiline = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Parses "k1=v1;k2=v2" into pairs in input order, keeping duplicates and untrimmed keys.
        /// Tokens without '=' are skipped, and a null or empty input gives an empty list.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetProperties(string input)
        {
            var props = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(input))
            {
                var tokens = input.Split(new char[] { ';' });
                foreach (var token in tokens)
                {
                    if (token.Contains("="))
                    {
                        var parts = token.Split(new char[] { '=' });
                        // The value is the text between the first and second '=' with backslashes
                        // turned into slashes; e.g. "Path=C:\a" gives ("Path", "C:/a").
                        props.Add(new KeyValuePair<string, string>(parts[0], parts[1].Replace('\\', '/')));
                    }
                }
            }
            return props;
        }

        /// <summary>
        /// Indents the lines between a line starting with "For " and one starting with "endfor"
        /// (case-sensitive, no leading spaces allowed), adding tabs to the existing indentation.
        /// For example "For each\nx\nendfor" gives "For each", "\tx", "endfor". Text without "For "
        /// is returned as given.
        /// </summary>
        public static string TabulateProcedureSourceCode(string code)
        {
            if (!code.Contains("For "))
            {
                return code;
            }
            StringBuilder sb = new StringBuilder();
            int level = 0;
            // Splits on '\n' only, so any '\r' stays at the end of each line.
            foreach (string line in code.Split(new char[] { '\n' }))
            {
                if (line.StartsWith("endfor"))
                {
                    level--;
                }
                string tabulatedLine = line;
                for (int i = 1; i <= level; i++)
                {
                    tabulatedLine = tabulatedLine.Insert(0, "\t");
                }
                if (line.StartsWith("For "))
                {
                    level++;
                }
                sb.AppendLine(tabulatedLine);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Keeps only the first line and adds "..."; e.g. "abc\r\ndef" gives "abc...". Text with no
        /// line break is returned as given.
        /// </summary>
        public static string TruncateOnNewLine(string source)
        {
            if (source.Contains(Environment.NewLine))
            {
                // Environment.NewLine is split as separate characters, so the first part ends at
                // whichever of them comes first.
                source = source.Split(Environment.NewLine.ToCharArray())[0] + "...";
            }
            else if (source.Contains("\n"))
            {
                source = source.Split("\n".ToCharArray())[0] + "...";
            }
            return source;
        }

        public static string CommentCode(string sourceCode)
        {
            var result = new StringBuilder();
            var lines = sourceCode.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            bool commentBlock = false;
            foreach (var line in lines)
            {
                string trimmedLine = line.Trim();
                if (trimmedLine.StartsWith("/*") && !commentBlock)
                {
                    if (trimmedLine.EndsWith("*/"))
                    {
                        result.AppendLine(line);
                    }
                    else
                    {
                        commentBlock = true;
                        result.AppendLine(line);
                    }
                }
                else if (trimmedLine.EndsWith("*/") && commentBlock)
                {
                    commentBlock = false;
                    result.AppendLine(line);
                }
                else if (commentBlock)
                {
                    result.AppendLine(line);
                }
                else
                {
                    result.AppendLine("//" + line);
                }
            }
            return result.ToString();
        }
        /// <summary>
        /// Removes 0 to the left and to the right 
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string RemoveZerosFromStringNumber(string input, string decimalsSeparator = ".")
        {
            // Examples: "007.500" gives "7.5", "0.000" gives "0", "000" gives "0", and "100" stays
            // "100" because trailing zeros are cut only when a separator is present. Null or empty
            // input is returned as given.
            if (!string.IsNullOrEmpty(input))
            {
                input = input.Trim();
                if (input == "0E-10") return "0";
                if (input.StartsWith("0"))
                {
                    input = input.TrimStart(new char[] { '0' });
                    // Puts back one zero before a bare fraction, so ".5" becomes "0.5".
                    if (input.StartsWith(decimalsSeparator)) input = "0" + input;
                }
                if (input.Contains(decimalsSeparator))
                {
                    input = input.TrimEnd(new char[] { '0' });
                }
                if (input.EndsWith(decimalsSeparator))
                {
                    // Removes a separator left with no digits after it, e.g. "3." becomes "3".
                    input = input.TrimEnd(decimalsSeparator.ToCharArray());
                }
                if (input == string.Empty)
                {
                    return "0";
                }
            }
            return input;
        }
        /// <summary>
        /// Lazy iterator, so the reader is created only when enumeration begins. Null or empty
        /// input yields nothing, and a trailing newline adds no empty last line: "a\n\nb" gives
        /// "a", "", "b".
        /// </summary>
        public static IEnumerable<string> GetLines(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                yield break;
            }

            using (var reader = new StringReader(str))
            {
                while (reader.Peek() > -1)
                    yield return reader.ReadLine();
            }
        }

        /// <summary>
        /// The start is always shown as a full date and time. The end is shown as a time only when
        /// it falls on the same date as the start. The elapsed part comes from ToString(TimeSpan).
        /// </summary>
        public static string ToStringExecutionTimes(DateTime start, DateTime end)
        {
            var endTime = end.Date == start.Date ?
                end.ToString("HH:mm:ss")
                : end.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.UniversalSortableDateTimePattern, Thread.CurrentThread.CurrentUICulture).TrimEnd(new char[] { 'Z' });

            var startTime = start.ToString(Thread.CurrentThread.CurrentUICulture.DateTimeFormat.UniversalSortableDateTimePattern, Thread.CurrentThread.CurrentUICulture).TrimEnd(new char[] { 'Z' });
            return Messages.Start + ": " + startTime + ". " + Messages.End + ": " + endTime + ". " + Messages.Elapsed + ": " + StringUtils.ToString(end - start);
        }

        public static string GetMockFileName(string testName)
        {
            return testName + Constants.MockDataFileNameSuffix;
        }


        /// <summary>
        /// Hours use truncated TotalHours, so days are folded in (26 h gives "26"). Once a larger
        /// unit is written, the smaller ones follow even when zero: 1 h 0 m 5 s gives 1, 0 and 5
        /// with their labels. Milliseconds appear only when nothing else did (0.25 s gives "250"),
        /// and a zero span gives LessThan1Sec.
        /// </summary>
        public static string ToString(TimeSpan timeSpan)
        {
            var sb = new StringBuilder();
            if (timeSpan.TotalHours >= 1)
            {
                sb.Append((int)timeSpan.TotalHours);
                sb.Append(Messages.Hs);
            }
            if (timeSpan.Minutes != 0 || sb.Length != 0)
            {
                sb.Append(timeSpan.Minutes);
                sb.Append(Messages.Mins);
            }
            if (timeSpan.Seconds != 0 || sb.Length != 0)
            {
                sb.Append(timeSpan.Seconds);
                sb.Append(Messages.Secs);
            }
            if (timeSpan.Milliseconds != 0 && sb.Length == 0)
            {
                sb.Append(timeSpan.Milliseconds);
                sb.Append(Messages.Ms);
            }
            if (sb.Length == 0)
            {
                sb.Append(Messages.LessThan1Sec);
            }
            return sb.ToString();
        }

        /// <summary>
        /// replaces the character'\' with '/' 
        /// </summary>
        /// <param name="path">A path</param>
        /// <returns>The path with a replace of '/'.</returns>
        public static string NormalizePath(string path)
        {
            // Null or empty paths are returned as given.
            if (path == null || path.Length == 0)
                return path;
            else
            {
                path = path.Replace("\\", "/");
                return path;
            }
        }


        /// <summary>
        /// Finds a simple field definition within a test case and returns its value.
        /// A simple field is one that can be assigned a literal (e.g. Alias=12 or Alias = 'Maria').
        /// If the field is not found, this method returns an empty string.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="testCase"></param>
        /// <returns></returns>
        public static string MatchSimpleField(string fieldName, string testCase)
        {
            string result = string.Empty;
            // fieldName is used as raw regex text. The match needs a following '\n', so a
            // definition on the last line without a newline is not found. The returned text is the
            // whole "Alias = 12" line, not just the value, and keeps any '\r'.
            Regex regexField = new Regex(fieldName + @"([\t\s])*=([\t\s])*[^\n]*?\n", RegexOptions.Multiline);
            if (regexField.IsMatch(testCase))
            {
                result = regexField.Match(testCase).Value.TrimEnd(new char[] { '\n' });
            }
            return result;
        }

        /// <summary>
        /// Finds the indexes of 2 different strings.
        /// </summary>
        /// <param name="first">The target string</param>
        /// <param name="second">The string to diff</param>
        /// <returns>The first 2 int correspond to the position of the differents chars, 
        /// the other 2 strings are values surrunding the diffs.</returns>
        public static (int line, int column, string diffStringFirst, string diffStringSecond) FindFirstDifferences(string first, string second)
        {
            // Lines and columns here are 0-based. For example "abc" and "abd" give (0, 2, "abc",
            // "abd").
            var splitFirst = first.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            var splitSecond = second.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
            int minLength = Math.Min(splitFirst.Length, splitSecond.Length);

            for (int i = 0; i < minLength; i++)
            {
                string[] c = { splitFirst[i], splitSecond[i] };
                int minChars = Math.Min(c[0].Length, c[1].Length);
                for (int j = 0; j < minChars; j++)
                {
                    if (c[0][j] != c[1][j])
                    {
                        return (i, j, GetCharactersAroundIndex(c[0], j), GetCharactersAroundIndex(c[1], j));
                    }
                }
                // One line is a prefix of the other: the column is the shorter length, the longer
                // line gets a window around that point, and the shorter one gets its last up to 9
                // characters.
                if (c[0].Length != c[1].Length)
                {
                    return (i, minChars,
                        c[0].Length > c[1].Length ? GetCharactersAroundIndex(c[0], minChars) : c[0].Substring(Math.Max(0, c[0].Length - 9)),
                        c[1].Length > c[0].Length ? GetCharactersAroundIndex(c[1], minChars) : c[1].Substring(Math.Max(0, c[1].Length - 9)));
                }
            }

            // All shared lines are equal, but one text has more lines: the first extra line's
            // start is reported at column 0, and the shorter side gets an empty string.
            if (splitFirst.Length != splitSecond.Length)
            {
                return (minLength, 0,
                    splitFirst.Length > splitSecond.Length ? GetCharactersAroundIndex(splitFirst[minLength], 0) : string.Empty,
                    splitSecond.Length > splitFirst.Length ? GetCharactersAroundIndex(splitSecond[minLength], 0) : string.Empty);
            }

            return (-1, -1, string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns an inclusive window of up to 19 characters, 9 on each side of index, clamped to
        /// the string. For example length 30 and index 15 give characters 6 to 24. An empty input
        /// gives an empty string.
        /// </summary>
        public static string GetCharactersAroundIndex(string input, int index)
        {
            int startIndex = Math.Max(0, index - 9);
            int endIndex = Math.Min(input.Length - 1, index + 9);

            return input.Substring(startIndex, endIndex - startIndex + 1);
        }

        /// <summary>
        /// Finds a function invocation within a text, and returns the position (index) of the function call.
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="commandAndParams"></param>
        /// <returns>
        /// A line and column, where the target function was invoked.
        /// </returns>
        public static (int line, int column) FindFunctionInvocation(string sourceCode, string commandAndParams)
        {
            // The name is the text before the first '('. Parameters are taken up to the first ')'
            // and split on every comma.
            var commandName = commandAndParams.Split(new char[] { '(' })[0];
            var parameters = GetParametersFromString(commandAndParams);
            return FindFunctionInvocation(sourceCode, commandName, parameters);
        }

        /// <summary>
        /// Finds a function invocation within a text, and returns the position (index) of the function call.
        /// </summary>
        /// <param name="sourceCode"></param>
        /// <param name="commandName"></param>
        /// <param name="parameters"></param>
        /// <returns>
        /// A line and column, where the target function was invoked. If not found, return (-1, -1).
        /// </returns>
        public static (int line, int column) FindFunctionInvocation(string sourceCode, string commandName, List<string> parameters)
        {
            // Call positions from here are 1-based, unlike FindFirstDifferences.
            var functionsPositionAndParameters = FindFunctionCallsAndParameters(sourceCode, commandName);

            var listToChooseFrom = new List<(int rank, int line, int column)>();
            foreach (var fPAP in functionsPositionAndParameters)
            {
                // Only calls with the same argument count are candidates. One argument ranked 0, a
                // different literal, rules out the whole call. Otherwise ranks add up, e.g. Foo(1,
                // x) for (1, 'a') scores 10 + 3 = 13.
                if (fPAP.parameters.Count == parameters.Count)
                {
                    int index = 0;
                    int totalRank = 0;
                    foreach (var fP in fPAP.parameters)
                    {
                        var rank = Rank(fP, parameters[index]);
                        if (rank == 0)
                        {
                            totalRank = 0;
                            break;
                        }
                        else totalRank += rank;
                        index++;
                    }
                    // A call with no arguments has rank 0 but is still accepted.
                    if (fPAP.parameters.Count == 0 || totalRank > 0)
                        listToChooseFrom.Add((totalRank, fPAP.line, fPAP.column));
                }
            }

            if (listToChooseFrom.Count == 0)
                return (-1, -1);

            var orderedResults = listToChooseFrom.OrderByDescending(x => x.rank).ToList();
            if (orderedResults.Count == 1)
                return (orderedResults[0].line, orderedResults[0].column);
            // A tie at the top, e.g. two Foo(x) calls both scoring 3, returns (-1, -1); one
            // candidate always wins.
            if (orderedResults[0].rank > orderedResults[1].rank)
                return (orderedResults[0].line, orderedResults[0].column);
            return (-1, -1);
        }

        /// <summary>
        /// Regex matches do not overlap, so a call nested inside another matched call's arguments
        /// is not listed separately. Group 1 holds the text between the outer parentheses.
        /// </summary>
        public static List<(int line, int column, List<string> parameters)> FindFunctionCallsAndParameters(string sourceCode, string functionName)
        {
            List<(int line, int column, List<string> parameters)> functionCalls = new List<(int line, int column, List<string> parameters)>();

            string pattern = CreateCaseInsensitiveFunctionNamePattern(functionName);
            var matches = Regex.Matches(sourceCode, pattern, RegexOptions.Singleline);

            foreach (Match match in matches)
            {
                if (match.Success)
                {
                    var position = GetPositionInSourceCode(sourceCode, match.Index);
                    var line = position.line;
                    var column = position.column;

                    var parametersStr = match.Groups[1].Value;
                    var parameters = SplitParameters(parametersStr);

                    functionCalls.Add((line, column, parameters));
                }
            }
            return functionCalls;
        }

        /// <summary>
        /// Each letter becomes a two-case class, e.g. "Foo" gives "[fF][oO][oO]", and other
        /// characters are escaped. The tail matches '(' then balanced content: the DEPTH group
        /// pushes on '(' and pops on ')', and (?(DEPTH)(?!)) fails if any stay open.
        /// </summary>
        private static string CreateCaseInsensitiveFunctionNamePattern(string functionName)
        {
            string caseInsensitiveFunctionName = string.Empty;
            foreach (var c in functionName)
            {
                if (char.IsLetter(c))
                {
                    caseInsensitiveFunctionName += $"[{char.ToLower(c)}{char.ToUpper(c)}]";
                }
                else
                {
                    caseInsensitiveFunctionName += Regex.Escape(c.ToString());
                }
            }

            return @"\b" + caseInsensitiveFunctionName + @"\b\s*\(((?>[^\(\)]+|\((?<DEPTH>)|\)(?<-DEPTH>))*(?(DEPTH)(?!)))\)";
        }
        /// <summary>
        /// Splits on commas only at parenthesis depth 0 and trims each part; e.g. "a, f(b, c), d"
        /// gives "a", "f(b, c)", "d". An empty list gives no parameters, and an empty tail after a
        /// final comma is not added.
        /// </summary>
        private static List<string> SplitParameters(string parameterList)
        {
            var parameters = new List<string>();
            int bracketCount = 0;
            int startIndex = 0;

            for (int i = 0; i < parameterList.Length; i++)
            {
                if (parameterList[i] == '(') bracketCount++;
                else if (parameterList[i] == ')') bracketCount--;
                else if (parameterList[i] == ',' && bracketCount == 0)
                {
                    parameters.Add(parameterList.Substring(startIndex, i - startIndex).Trim());
                    startIndex = i + 1;
                }
            }

            if (startIndex < parameterList.Length) 
            {
                parameters.Add(parameterList.Substring(startIndex).Trim());
            }

            return parameters;
        }
        /// <summary>
        /// Counts '\n' up to index to give a 1-based line and column; '\r' counts as a column. For
        /// example "ab\ncd" at index 4 gives (2, 2).
        /// </summary>
        private static (int line, int column) GetPositionInSourceCode(string sourceCode, int index)
        {
            int line = 1;
            int column = 1;

            for (int i = 0; i < index; i++)
            {
                if (sourceCode[i] == '\n')
                {
                    line++;
                    column = 1;
                }
                else
                {
                    column++;
                }
            }

            return (line, column);
        }

        /// <summary>
        /// Ranks how well an expression matches a literal value, considering numbers, booleans and strings.
        /// If the expression is a literal, its value is compared with the given one.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="literal"></param>
        /// <returns>10 if the expression is a literal with an equivalent value, 0 if it is a literal with a different value, 3 if the expression is not a literal</returns>
        public static int Rank(string expression, string literal)
        {
            // An expression counts as a literal if it is quoted (optionally with '!'), parses as a
            // double in the current culture, or is true/false in any case. For example ("'x'",
            // "x") gives 10, ("5", "5.0") gives 10, and ("a+b", "3") gives 3.
            if (IsLiteralString(expression) || double.TryParse(expression, out double _) || IsLiteralBoolean(expression))
            {
                if (AreEquivalentLiterals(expression, literal))
                    return 10;
                return 0;
            }
            return 3;
        }

        private static bool AreEquivalentLiterals(string first, string second)
        {
            if (IsLiteralString(first))
            {
                // Only the expression is unquoted; the second value is compared exactly as given,
                // so it must be the bare text.
                return second.Equals(CanonizeStringLiteral(first), StringComparison.InvariantCulture);
            }
            else if (double.TryParse(first, out double _))
            {
                var firstEquals = double.TryParse(first, out double firstValue);
                var secondEquals = double.TryParse(second, out double secondValue);

                return firstEquals && secondEquals && firstValue == secondValue;
            }
            else if (IsLiteralBoolean(first))
            {
                // IsLiteralBoolean already confirmed the text, so bool.Parse, which ignores case
                // and surrounding whitespace, cannot fail here.
                var firstBool = bool.Parse(first);
                var secondEquals = bool.TryParse(second, out bool secondBool);

                return secondEquals && firstBool == secondBool;
            }
            return false;
        }

        public static bool IsLiteralBoolean(string value)
        {
            value = value.Trim().ToLower();
            return value.Equals("true") || value.Equals("false");
        }

        public static bool IsLiteralString(string value)
        {
            // The opening and closing quote may each be either ' or ", and '.' does not cross
            // newlines.
            var regexStringLiteral = new Regex("^([!]?('|\").*('|\"))$");
            return regexStringLiteral.IsMatch(value);
        }

        public static string CanonizeStringLiteral(string value)
        {
            // Removes every leading '!', then every leading and trailing copy of the opening quote
            // character, so "!'abc'" gives "abc".
            value = value.TrimStart(new char[] { '!' });
            if (value.StartsWith("'"))
            {
                value = value.Trim(new char[] { '\'' });
            }
            else if (value.StartsWith("\""))
            {
                value = value.Trim(new char[] { '"' });
            }
            return value;
        }

        public static List<string> GetParametersFromString(string function)
        {
            List<string> paramsList = new List<string>();

            // Takes the first parenthesized group with no ')' inside it; e.g. "Foo(1, 'a')" gives
            // "1" and "'a'". "()" or text without parentheses gives an empty list.
            Regex regex = new Regex(@"\(([^)]*)\)");
            Match match = regex.Match(function);

            if (match.Success)
            {
                string parameters = match.Groups[1].Value;

                if (!string.IsNullOrEmpty(parameters))
                {
                    string[] parametersArray = parameters.Split(',');

                    foreach (string param in parametersArray)
                    {
                        paramsList.Add(param.Trim());
                    }
                }
            }

            return paramsList;
        }
    }
}
