/*
 * Named printer profile: an image URL plus buzzer sound, paper-removal standby and buzzer
 * selection values from the PrinterConfiguration namespace.
 */
using Dorroza.PrinterConfiguration;

namespace Dorroza.Settings.Site;

public class PrinterProfile : NamedSetting
{
    public string ImageUrl { get; set; }

    public BuzzerSound BuzzerSound { get; set; }

    public PaperRemovalStandBy PaperRemovalStandBy { get; set; }

    public SelectBuzzer SelectBuzzer { get; set; }
}
