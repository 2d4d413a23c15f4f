/*
 * Paper-removal standby setting with Display names; None is zero and shown as "-".
 */
using System.ComponentModel.DataAnnotations;

namespace Dorroza.PrinterConfiguration;

public enum PaperRemovalStandBy
{
    [Display(Name = "-")] None = 0,
    [Display(Name = "0")] Enabled,
    [Display(Name = "1")] Disabled
}
