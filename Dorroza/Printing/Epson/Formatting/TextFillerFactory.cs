using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    internal class TextFillerFactory : ITextFillerFactory
    {
        public ITextFiller CreateFiller(List<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator)
        {
            return new TextFiller(blocks, paperWidth, widthCalculator);
        }
    }
}
