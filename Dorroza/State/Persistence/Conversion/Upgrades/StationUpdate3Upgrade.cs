/*
 * Upgrades a station-update command from version 2 to 3 by copying Id and the fields of the nested
 * Station object onto the flat command.
 */
#nullable enable

using Dorroza.State.Commands;
using System;
using System.Text.Json;

namespace Dorroza.State.Persistence.Conversion.Upgrades
{
    internal class StationUpdate3Upgrade : CommandUpgrade<StationUpdateCommand>
    {
        public StationUpdate3Upgrade()
            : base(2, 3)
        {
        }

        protected override void Upgrade(StationUpdateCommand command, JsonDocument jsonDocument, Int32 version, Boolean deserialized)
        {
            JsonElement root = jsonDocument.RootElement;
            // GetProperty throws if Id or Station is absent, so unlike the day-part step, this one
            // fails the whole read on incomplete JSON.
            command.Id = root.GetProperty("Id").GetGuid();

            var station = JsonSerializer.Deserialize<StationInfo>(root.GetProperty("Station"),
                                                                  StateJsonSerializerOptions.Default)!;

            command.Capacity = station.Capacity;
            command.ReleasedItems = station.ReleasedItems;
            command.Station = station.Number;
            command.Type = station.Type;
        }
    }
}
