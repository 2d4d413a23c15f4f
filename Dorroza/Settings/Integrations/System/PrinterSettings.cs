/*
 * Printer integration settings, checked by data-annotation validation.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.Settings.Integrations.System;

public class PrinterSettings : ISystemApplicationSettings
{
    /// <summary>
    /// An empty list fails with a localized message, but MinLength does not reject a null list.
    /// </summary>
    [MinLength(
        1,
        ErrorMessageResourceType = typeof(Resources),
        ErrorMessageResourceName = nameof(Resources.AtLeastOneDeviceIsRequired)
    )]
    public List<int> Devices { get; set; }

    [Dorroza.DataAnnotations.RequiredValue]
    public int PrintTemplate { get; set; }
}
