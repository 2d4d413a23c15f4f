/*
 * Carries the outcome of an activation check, with an optional site and device.
 */
using System;

namespace Dorroza.Activation;

public class ActivationStatusResult
{
    public bool Success { get; set; }

    public Guid? Site { get; set; }

    public int? Device { get; set; }
}
