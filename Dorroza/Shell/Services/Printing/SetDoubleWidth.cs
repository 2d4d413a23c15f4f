/*
 * Print command turning double-width printing on or off, off by default. It produces an empty
 * printer string and carries its setting only in Enabled.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetDoubleWidth : PrintJobCommand
    {
        private bool _enabled = false;
        public bool Enabled { get { return _enabled; } }
        public SetDoubleWidth() : this(false) { }
        public SetDoubleWidth(bool enabled) : base(PrintJobCommandType.DoubleWidth)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
