/*
 * Print command carrying a label orientation. The parameterless constructor passes 0, which
 * converts to the LabelOrientation value 0. It adds no text.
 */
namespace Dorroza.Shell.Services.Printing
{
    public class SetOrientation : PrintJobCommand
    {
        public LabelOrientation Orientation { get; private set; }
        public SetOrientation() : this(0) { }
        public SetOrientation(LabelOrientation orientation) : base(PrintJobCommandType.Orientation)
        {
            Orientation = orientation;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
