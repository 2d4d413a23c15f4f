/*
 * Three outcomes of a conversion upgrade: none, succeeded or failed.
 */
namespace Dorroza.Settings.Persistence.Conversion;

internal enum UpgradeResult
{
    None,
    Succeeded,
    Failed,
}
