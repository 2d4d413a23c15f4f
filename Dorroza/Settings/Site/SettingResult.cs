/*
 * Result for one setting type: its Type string, a Success flag, an optional LastUpdated and the
 * records; the attribute routes all its JSON through SettingResultConverter.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Settings.Site;

[JsonConverter(typeof(SettingResultConverter))]
public class SettingResult
{
    public DateTimeOffset? LastUpdated { get; set; }

    public List<ISetting> Records { get; set; }

    public bool Success { get; set; }

    public string Type { get; set; }
}
