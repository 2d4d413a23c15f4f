/*
 * Full printer status; NotDetermined is zero, so an unset value reads as not yet determined.
 */
namespace Dorroza.Printing.Status;

public enum PrinterStatus
{
  NotDetermined,
  NoPaper,
  NotReachable,
  NonResponsive,
  Normal
}
