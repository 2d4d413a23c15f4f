/*
 * StationOpen command; TransferRerouted is the live flag, while IncludeInProgress is marked
 * Obsolete.
 */
namespace Dorroza.State.Commands;

using System;

public class StationOpenCommand : StationCommand
{
    [Obsolete("No longer implemented as of 10/20/25.")]
    public bool IncludeInProgress { get; set; }

    public bool TransferRerouted { get; set; }
}
