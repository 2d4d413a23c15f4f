using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    /// <summary>
    /// Repeats text of fill blocks to use up the line width left by the other blocks.
    /// </summary>
    internal class TextFiller : ITextFiller
    {
        private readonly IEnumerable<TextBlock> _blocks;
        private readonly int _lineWidth;
        private readonly double _paperWidth;
        private readonly IWidthCalculator _widthCalculator;

        public TextFiller(IEnumerable<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator)
        {
            _blocks = blocks;
            _lineWidth = widthCalculator.GetWidth(paperWidth);
            _paperWidth = paperWidth;
            _widthCalculator = widthCalculator;
        }

        public void Fill()
        {
            List<TextBlock> fillBlocks = new List<TextBlock>();
            List<TextBlock> nonFillBlocks = new List<TextBlock>();

            foreach (TextBlock block in _blocks)
            {
                if (block.Fill)
                {
                    fillBlocks.Add(block);
                }
                else
                {
                    nonFillBlocks.Add(block);
                }
            }

            int spaceRemaining = CalculateSpaceRemaining(nonFillBlocks);
            // No fill happens when the fixed text already meets or exceeds the line.
            if (spaceRemaining > 0)
            {
                Fill(fillBlocks, spaceRemaining);
            }
        }

        private int CalculateSpaceRemaining(List<TextBlock> nonFillBlocks)
        {
            int spaceRemaining;
            if (nonFillBlocks.Count > 0)
            {
                int width = _widthCalculator.GetWidth(_paperWidth, nonFillBlocks);
                spaceRemaining = _lineWidth - width;
            }
            else
            {
                spaceRemaining = _lineWidth;
            }
            return spaceRemaining;
        }

        private void Fill(List<TextBlock> fillBlocks, int spaceRemaining)
        {
            // Walks from the last fill block, giving each an equal share of what remains; the
            // first block takes all that is left. Example: 30 units over 3 blocks gives 10, then
            // 20/2, then the rest.
            for (int i = fillBlocks.Count - 1; i >= 0; i--)
            {
                TextBlock block = fillBlocks[i];
                int divideBy = (i == 0) ? spaceRemaining : spaceRemaining / (i + 1);
                int blockWidth = _widthCalculator.GetWidth(_paperWidth, block);
                // A block wider than its share gets 0 copies and keeps its text once; a zero width
                // would throw here.
                int totalCopiesToFill = divideBy / blockWidth;
                // One copy needs no change; the original text is already there.
                if (totalCopiesToFill > 1)
                {
                    block.Text = string.Concat(Enumerable.Repeat(block.Text, totalCopiesToFill));
                }

                // Subtracts only the width added by copies, so rounding leftovers pass on to the
                // earlier blocks.
                spaceRemaining -= (blockWidth * totalCopiesToFill);
            }
        }
    }
}
