/*
 * Buzzer selection for printer configuration with one-character Display names; None is zero.
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.PrinterConfiguration;

public enum SelectBuzzer
{
    [Display(Name = "-")] None = 0,
    [Display(Name = "0")] BuzzerDisabled,
    [Display(Name = "1")] OptionBuzzer,
    [Display(Name = "2")] InternalBuzzer
}
