/*
 * Print command carrying a decimal width, zero by default. This is separate from the width
 * argument GetPrinterString receives, which it ignores.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetWidth : PrintJobCommand
    {
        public decimal Width { get; private set; }
        public SetWidth() : this(0) { }
        public SetWidth(decimal width) : base(PrintJobCommandType.Width)
        {
            Width = width;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
