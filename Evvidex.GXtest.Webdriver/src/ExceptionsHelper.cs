/*
 * Turns an exception and its InnerException chain into message text. GetExceptionMessagesChain
 * returns each message on its own line, innermost first, and GetLastExceptionMessage returns only
 * the deepest message reached. Both follow at most depth inner links.
 */
using System.Text;
using OpenQA.Selenium;
using OpenQA.Selenium.Support.Extensions;

namespace Evvidex.GXtest.Webdriver;

internal static class ExceptionsHelper
{
    internal static string GetExceptionMessagesChain(Exception e, uint depth = 3)
    {
        var sb = new StringBuilder();
        if (e != null)
        {
            if (e.InnerException != null && !e.InnerException.Equals(e) && depth > 0)
            {
                // Recursing before appending puts inner messages first: for A wrapping B wrapping
                // C the lines are C, B, A, and with depth 0 only A is written.
                sb.AppendLine(GetExceptionMessagesChain(e.InnerException, depth - 1));
            }
            sb.AppendLine(e.Message);
        }
        return sb.ToString();
    }

    internal static string GetLastExceptionMessage(Exception e, uint depth = 3) { 
        if (e != null)
        {
            if (e.InnerException != null && !e.InnerException.Equals(e) && depth > 0)
            {
                return GetLastExceptionMessage(e.InnerException, depth - 1);
            }
            return e.Message;
        }
        return String.Empty;
    }

    internal static string GetFileNotFoundMsg(string filePath)
    {
       return "File '" + filePath + "' not found";
    }
}
