/*
 * Declares the exception that element, control and table lookups throw when nothing on the page
 * matches.
 */
namespace Evvidex.GXtest.Webdriver;

internal class ControlNotFoundException : Exception
{
    public ControlNotFoundException()
    {
    }

    public ControlNotFoundException(string message) : base(message)
    {
    }

    public ControlNotFoundException(string message, Exception inner) : base(message, inner)
    {
    }
}
