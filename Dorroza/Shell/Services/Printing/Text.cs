/*
 * Print command holding literal text. GetPrinterString returns that text unchanged, with no
 * wrapping or padding to the width.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class Text : TextCommand
    {
        public Text() : this(string.Empty) { }
        public Text(string text) : base(PrintJobCommandType.Text, text)
        {

        }
        public override string GetPrinterString(int width)
        {
            return this.Text;
        }
    }
}
