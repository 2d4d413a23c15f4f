/*
 * Buzzer sound settings for printer configuration, each with a one-character Display name; None is
 * zero and shown as "-".
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.PrinterConfiguration;

public enum BuzzerSound
{
    [Display(Name = "-")] None   = 0,
    [Display(Name = "0")] OneTime,
    [Display(Name = "1")] NoSound,
    [Display(Name = "?")] Continuous
}
