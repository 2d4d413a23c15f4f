/*
 * Availability display data for a menu item or option.
 */
using MudBlazor;

namespace Dorroza.Shell.Models.MenuViews
{
    public class MenuItemAvailabilityView
    {
        public bool Limited { get; set; }

        public int Available { get; set; }

        public int Remaining { get; set; }

        /// <summary>
        /// Returns fixed path markup once Remaining is zero or negative and an empty string
        /// otherwise; Color is Warning in every case.
        /// </summary>
        public string Icon => Remaining <= 0
                                ? "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.47 2 2 6.47 2 12s4.47 10 10 10 10-4.47 10-10S17.53 2 12 2zm5 13.59L15.59 17 12 13.41 8.41 17 7 15.59 10.59 12 7 8.41 8.41 7 12 10.59 15.59 7 17 8.41 13.41 12 17 15.59z\"/>"
                                : "";

        public Color Color => Color.Warning;
    }
}
