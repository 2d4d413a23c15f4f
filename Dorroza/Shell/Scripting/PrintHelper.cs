/*
 * Formats values for scripts: decimals as currency, and dates and times in short form. Each result
 * follows the current culture's formatting rules, so the output changes with the thread's culture.
 */
using MudBlazor;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;

namespace Dorroza.Shell.Scripting
{
    public class PrintHelper
    {
        public static string ConvertDecimalToCurrencyString(decimal value)
        {
            return value.ToString("C");
        }
        public static string GetShortDate(DateOnly value)
        {
            return value.ToShortDateString();
        }
        public static string GetShortTime(TimeOnly value)
        {
            return value.ToShortTimeString();
        }

    }
}
