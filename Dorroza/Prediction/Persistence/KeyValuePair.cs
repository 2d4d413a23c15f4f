/*
 * Holds one stored setting as a string pair; the prediction database keys it by Key.
 */
namespace Dorroza.Prediction.Persistence
{
    internal class KeyValuePair
    {
        public string Key { get; set; }

        /// <summary>
        /// The repository writes timestamps here in round-trip "o" format, parsed back with
        /// DateTimeOffset.Parse.
        /// </summary>
        public string Value { get; set; }
    }
}
