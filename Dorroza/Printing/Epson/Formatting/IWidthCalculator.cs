using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    internal interface IWidthCalculator
    {
        int GetWidth(double paperSize);
        int GetWidth(double paperSize, TextBlock textBlock);
        int GetWidth(double paperSize, IEnumerable<TextBlock> textBlocks);
    }
}
