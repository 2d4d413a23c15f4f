namespace Dorroza.Settings.Integrations.System;

/// <summary>
/// The settings that an integration of a system application carries, e.g. <see cref="PrinterSettings"/>.
/// </summary>
public interface ISystemApplicationSettings;
