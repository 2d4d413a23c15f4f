/*
 * Stored device record holding its number, auth code, last update and optional deletion time.
 */
using System;

namespace Dorroza.Authentication.Site;

public class Device
{
    public string AuthCode { get; set; }

    public DateTimeOffset? Deleted { get; set; }

    public int Number { get; set; }

    public DateTimeOffset Updated { get; set; }
}
