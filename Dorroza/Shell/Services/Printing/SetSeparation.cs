/*
 * Print command carrying a decimal separation value, zero by default. It adds no text; the value
 * is exposed only through Separation.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetSeparation : PrintJobCommand
    {
        public decimal Separation { get; private set; }
        public SetSeparation() : this(0) { }
        public SetSeparation(decimal separation) : base(PrintJobCommandType.Separation)
        {
            Separation = separation;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
