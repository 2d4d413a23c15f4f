/*
 * Plain data holder for a key: a row index and two string values, both null until set.
 */
namespace Dorroza.Shell.Views.Components
{
    public class KeyboardKey
    {
        public int Row { get; set; }
        public string UpperValue { get; set; } = null;
        public string LowerValue { get; set; } = null;
    }
}
