/*
 * Print command carrying a byte count of bottom lines, zero by default. Like the other setting
 * commands, it adds no text to the output.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetBottomLineCount : PrintJobCommand
    {
        public byte Count { get; private set; }

        public SetBottomLineCount() : this((byte)0) { }

        public SetBottomLineCount(byte count) : base(PrintJobCommandType.BottomLineCount)
        {
            Count = count;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
