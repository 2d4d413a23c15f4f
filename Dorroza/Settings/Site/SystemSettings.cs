/*
 * Site-wide record deriving from SingleRecordSetting rather than NamedSetting, so it has no Name;
 * holds visibility and feature flags, optional thresholds, a default workflow integer and integers
 * for failed-order printing.
 */
namespace Dorroza.Settings.Site;

public class SystemSettings : SingleRecordSetting
{
    public int? AdvanceOrderThreshold { get; set; }

    public int? DefaultWorkflow { get; set; }

    public bool GuestExperience { get; set; }

    public bool FulfillmentBatchVisible { get; set; }

    public bool ItemTimingVisible { get; set; }

    public bool OrderTimingVisible { get; set; }

    public bool RejectItemVisible { get; set; }

    public bool DynamicDurations { get; set; }

    public int? StaleOrderThreshold { get; set; }

    public int? FailedOrderPrinter { get; set; }

    public int? FailedOrderPrintTemplate { get; set; }

    public int? FailedOrderItemPrintTemplate { get; set; }
}
