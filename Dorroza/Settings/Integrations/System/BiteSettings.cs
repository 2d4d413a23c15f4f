/*
 * Settings for the Bite integration, which reuse the shared webhook fields.
 */
namespace Dorroza.Settings.Integrations.System;

public class BiteSettings : WebhookSettings;
