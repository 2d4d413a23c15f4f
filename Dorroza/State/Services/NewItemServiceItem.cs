/*
 * Pairs a service-item setting number with a count.
 */
using Dorroza.Settings.DataAnnotations;

namespace Dorroza.State.Services;

public class NewItemServiceItem
{
    [Setting]
    public int ServiceItem { get; set; }
    public int Count { get; set; }
}
