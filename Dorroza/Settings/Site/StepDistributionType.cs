/*
 * Distribution by Destination (1) or Balanced (2); zero matches neither.
 */
namespace Dorroza.Settings.Site;

public enum StepDistributionType
{
    Destination = 1,
    Balanced = 2
}
