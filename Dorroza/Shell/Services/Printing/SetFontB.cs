/*
 * Print command carrying a font B on/off flag, off by default. Its printer string is empty, so it
 * contributes no text.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetFontB : PrintJobCommand
    {
        public bool Enabled { get; private set; }
        public SetFontB() : this(false) { }
        public SetFontB(bool enabled) : base(PrintJobCommandType.FontB)
        {
            Enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
