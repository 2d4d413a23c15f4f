/*
 * A separate PrintJobInfo type that gives the routing queue its own entity type, apart from the
 * printing queue's.
 */
namespace Dorroza.Printing.Persistence;

class RoutingPrintJobInfo : PrintJobInfo
{
}
