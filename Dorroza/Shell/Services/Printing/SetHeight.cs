/*
 * Print command carrying a decimal height, zero by default. No units are given, and it adds no
 * text to the output.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetHeight : PrintJobCommand
    {
        public decimal Height { get; private set; }
        public SetHeight() : this(0) { }
        public SetHeight(decimal height) : base(PrintJobCommandType.Height)
        {
            Height = height;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
