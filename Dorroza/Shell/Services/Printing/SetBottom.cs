/*
 * Print command carrying a bottom on/off flag, false by default. GetPrinterString returns an empty
 * string, adding no text.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetBottom : PrintJobCommand
    {
        public bool Enabled { get; private set; }

        public SetBottom() : this(false) { }

        public SetBottom(bool enabled) : base(PrintJobCommandType.Bottom)
        {
            Enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
