/*
 * Station kinds numbered from 1, so zero is not a defined member; only Make has a Display name.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza;

public enum StationType
{
    [Display(Name = "Make station")] Make = 1,
    Expo,
    Fulfillment,
    Overwatch
}
