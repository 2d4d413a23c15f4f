/*
 * Print command marking bold on or off, off by default. It contributes no text, so the setting
 * travels only in its command type and Enabled value.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetBold : PrintJobCommand
    {
        private bool _enabled = false;
        private const string Bold = "Bold";
        public bool Enabled { get { return _enabled; } }
        public SetBold() : this(false) { }
        public SetBold(bool enabled) : base(PrintJobCommandType.Bold)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
