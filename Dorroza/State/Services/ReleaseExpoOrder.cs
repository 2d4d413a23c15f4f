/*
 * Adds flags for expo-only items and for a manual release to an expo order's identity.
 */
namespace Dorroza.State.Services;

public class ReleaseExpoOrder : ExpoOrder
{
    public bool ExpoOnlyItemsOnly { get; set; }
    public bool Manual { get; set; }
}
