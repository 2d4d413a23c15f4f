/*
 * Print command carrying a wrap on/off flag, off by default. GetPrinterString ignores its argument
 * and returns an empty string.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetWrap : PrintJobCommand
    {
        public bool Wrap { get; private set; }
        public SetWrap() : this(false) { }
        public SetWrap(bool wrap) : base(PrintJobCommandType.Wrap)
        {
            Wrap = wrap;
        }

        public override string GetPrinterString(int wrap)
        {
            return string.Empty;
        }
    }
}
