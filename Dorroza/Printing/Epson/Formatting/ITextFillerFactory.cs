using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    internal interface ITextFillerFactory
    {
        ITextFiller CreateFiller(List<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator);
    }
}
