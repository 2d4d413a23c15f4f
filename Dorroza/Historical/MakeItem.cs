using System;

namespace Dorroza.Historical
{
    /// <summary>
    /// Make station specific
    /// </summary>
    public class MakeItem : StationItem
    {
        /// <summary>
        /// Time the station was ready to be worked.
        /// </summary>
        public DateTimeOffset? StartedTime { get; set; }
        /// <summary>
        /// Time the item was recalled to the station.
        /// </summary>
        public DateTimeOffset? RecalledTime { get; set; }
    }

}
