using Dorroza.Ordering.Data.Client;
using Dorroza.Plugins.CashDrawer;
using Dorroza.Plugins.Printing;
using Dorroza.Shell.Services.InputDialog;
using Dorroza.Shell.Services.Labor;
using Dorroza.Shell.Services.Ordering;
using Dorroza.Shell.Services.Printing;
using Dorroza.Shell.Services.Printing.ReceiptGeneration;
using Dorroza.Shell.Services.Production;
using Dorroza.Shell.Views.Drawer;
using Dorroza.Shell.Views.Order;
using Dorroza.Shell.Views.Production;
using Dorroza.Shell.Views.PrintPage;
using MudBlazor;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;

namespace Dorroza.Shell.Scripting
{
    /// <summary>
    /// An instance is registered as the script global PrintHelper, so scripts can call these static
    /// formatters.
    /// </summary>
    public class PrintHelper
    {
        public static string ConvertDecimalToCurrencyString(decimal value)
        {
            // "C" formats with the current culture's currency rules, so 12.5m becomes "$12.50"
            // under en-US.
            return value.ToString("C");
        }
        /// <summary>
        /// The output follows the current culture's short date and short time patterns.
        /// </summary>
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
