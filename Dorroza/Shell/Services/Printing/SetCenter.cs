/*
 * Print command switching centered printing on or off, off by default. GetPrinterString ignores
 * the width and returns an empty string, so it adds no characters.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetCenter : PrintJobCommand
    {
        private bool _enabled = false;
        private const string Red = "Center";
        public bool Enabled { get { return _enabled; } }
        public SetCenter() : this(false) { }
        public SetCenter(bool enabled) : base(PrintJobCommandType.Center)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
