/*
 * Print command switching red printing on or off, off by default. Its printer string is empty, so
 * only Enabled carries the setting.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetRed : PrintJobCommand
    {
        private bool _enabled = false;
        public bool Enabled { get { return _enabled; } }
        public SetRed() : this(false) { }
        public SetRed(bool enabled) : base(PrintJobCommandType.Red)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
