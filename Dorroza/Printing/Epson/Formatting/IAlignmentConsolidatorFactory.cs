using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    internal interface IAlignmentConsolidatorFactory
    {
        IAlignmentConsolidator CreateConsolidator(List<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator);
    }
}
