/*
 * Upgrades a day-part-set command from version 2 to 3 by reading the old ActivityPeriod number
 * from the raw JSON into DayPart.
 */
#nullable enable

using Dorroza.State.Commands;
using System;
using System.Text.Json;

namespace Dorroza.State.Persistence.Conversion.Upgrades
{
    internal class DayPartSet3Upgrade : CommandUpgrade<DayPartSetCommand>
    {
        public DayPartSet3Upgrade()
            : base(2, 3)
        {
        }

        protected override void Upgrade(DayPartSetCommand command, JsonDocument jsonDocument, Int32 version, Boolean deserialized)
        {
            JsonElement root = jsonDocument.RootElement;

            // A missing or non-numeric value leaves DayPart as deserialization or the default
            // constructor set it.
            if (root.TryGetProperty("ActivityPeriod", out JsonElement activityPeriod) && activityPeriod.ValueKind == JsonValueKind.Number)
            {
                command.DayPart = activityPeriod.GetInt32();
            }
        }
    }
}
