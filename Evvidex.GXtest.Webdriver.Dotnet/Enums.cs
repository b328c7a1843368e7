/*
 * Declares the result severity levels and the item kinds used to classify reported items.
 */
using System;

namespace Evvidex.GXtest.Webdriver.Dotnet
{
    public enum ResultType
    {
        OK,
        WARNING,
        ERROR,
        EXCEPTION
    }
    public enum ItemType
    {
        Bool,
        Numeric,
        String,
        Command
    }
}
