using System;

namespace Evvidex.GXtest.Common.Utils
{
    public static class Diff
    {
        public static void MarkDifferences(ref string expected, ref string obtained, bool isExpectedXML, bool isObtainedXML)
        {
            if (isExpectedXML)
            {
                expected = StringUtils.EscapeXMLToEmbedInHTML(expected);
            }
            if (isObtainedXML)
            {
                obtained = StringUtils.EscapeXMLToEmbedInHTML(obtained);
            }

            string[] expectedLines = expected.Split(new string[]{"\r\n"}, StringSplitOptions.None);
            string[] obtainedLines = obtained.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            obtained = "";

            for (int i = 0; i < Math.Min(expectedLines.Length, obtainedLines.Length); i++)
            {
                if (expectedLines[i] != obtainedLines[i])
                {
                    obtained += $"<{Common.Misc.Constants.ErrorElementTagName}>{obtainedLines[i]}</{Common.Misc.Constants.ErrorElementTagName}>\r\n";
                }
                else
                {
                    obtained += $"{obtainedLines[i]}\r\n";
                }
            }

            if (expectedLines.Length > obtainedLines.Length)
            {
                for (int i = obtainedLines.Length; i < expectedLines.Length; i++)
                {
                    obtained += $"<{Common.Misc.Constants.ErrorElementTagName}> </{Common.Misc.Constants.ErrorElementTagName}>\r\n";
                }
            }
            else if (expectedLines.Length < obtainedLines.Length)
            {
                for (int i = expectedLines.Length; i < obtainedLines.Length; i++)
                {
                    obtained += $"<{Common.Misc.Constants.ErrorElementTagName}>{obtainedLines[i]}</{Common.Misc.Constants.ErrorElementTagName}>\r\n";
                }
            }
        }
    }
}
