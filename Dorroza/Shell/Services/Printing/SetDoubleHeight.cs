/*
 * Print command turning double-height printing on or off, off by default. It produces an empty
 * printer string and carries its setting only in Enabled.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetDoubleHeight : PrintJobCommand
    {
        private bool _enabled = false;
        public bool Enabled { get { return _enabled; } }
        public SetDoubleHeight() : this(false) { }
        public SetDoubleHeight(bool enabled) : base(PrintJobCommandType.DoubleHeight)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
