/*
 * Turns an exception and its inner-exception chain into text: all messages innermost first, or
 * only the innermost one.
 */
using System;
using System.Text;

namespace Evvidex.GXtest.Webdriver.Dotnet
{
    internal static class ExceptionsHelper
    {
        internal static string GetExceptionMessagesChain(Exception e)
        {
            StringBuilder sbErrror= new StringBuilder();
            if (e != null)
            {
                if (e.InnerException != null)
                {
                    // The nested result already ends in a newline, so AppendLine adds a second,
                    // leaving a blank line between messages.
                    sbErrror.AppendLine(GetExceptionMessagesChain(e.InnerException));
                }

                sbErrror.AppendLine(e.Message); //puts the outer message last since it is often the least detailed information.
            }

            return sbErrror.ToString();
        }
        internal static string GetLastExceptionMessage(Exception e)
        {
            if (e != null)
            {
                if (e.InnerException != null)
                {
                    return GetLastExceptionMessage(e.InnerException);
                }
                return e.Message;
            }
            // Null input yields an empty string.
            return "";
        }
    }
}
