/*
 * Holds an issued activation code and the moment it expires.
 */
using System;

namespace Dorroza.Activation.Site;

public class ActivationResult
{
    public string Code { get; set; }

    public DateTimeOffset Expires { get; set; }
}
