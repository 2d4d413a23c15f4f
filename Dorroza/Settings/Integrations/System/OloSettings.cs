/*
 * Settings for the Olo integration, which reuse the shared webhook fields.
 */
namespace Dorroza.Settings.Integrations.System;

public class OloSettings : WebhookSettings;
