/*
 * Returns the CSS class "android" when running on Android and an empty string everywhere else.
 */
using MudBlazor;
using System;

namespace Dorroza.Shell.Utilities;

internal static class CSSUtility
{
    public static string PlatformClass
    {
        get
        {
            if (OperatingSystem.IsAndroid())
                return "android";
            return "";
        }
    }
}
