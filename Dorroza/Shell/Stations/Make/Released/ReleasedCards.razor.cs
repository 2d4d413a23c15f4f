using Dorroza.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;

namespace Dorroza.Shell.Stations.Make.Released
{
    /// <summary>
    /// Shows the released items as cards in a row for the make station, each disappearing when done
    /// </summary>
    public partial class ReleasedCards : ReleasedCardsBase
    {
    }

    /// <summary>
    /// Shows the released items for the make station, each disappearing when done
    /// </summary>
    public partial class ReleasedCardsStartOnly : ReleasedCardsBase
    {
    }
}
