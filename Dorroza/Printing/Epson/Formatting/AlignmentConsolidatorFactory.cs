using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    internal class AlignmentConsolidatorFactory : IAlignmentConsolidatorFactory
    {
        public IAlignmentConsolidator CreateConsolidator(List<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator)
        {
            return new AlignmentConsolidator(blocks, paperWidth, widthCalculator);
        }
    }
}
