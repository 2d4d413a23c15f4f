/*
 * Stored registration record holding the device number, system identifier, deletion flag and
 * update time.
 */
using System;

namespace Dorroza.Registration.Site;

public class Registration
{
    public int Device { get; set; }

    public bool IsDeleted { get; set; }

    public string SystemId { get; set; }

    public DateTimeOffset Updated { get; set; }
}
