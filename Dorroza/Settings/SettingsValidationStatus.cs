/*
 * Validation outcomes: valid, no day parts, or default workflow not found.
 */
namespace Dorroza.Settings;

public enum SettingsValidationStatus
{
    Valid,
    NoDayParts,
    DefaultWorkflowNotFound
}
