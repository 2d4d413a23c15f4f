using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting
{
    /// <summary>
    /// Merges left, centre and right blocks on one line into left-aligned blocks, padding with
    /// space blocks so each part lands where its alignment asks.
    /// </summary>
    internal class AlignmentConsolidator : IAlignmentConsolidator
    {
        private readonly IList<TextBlock> _blocks;
        private readonly int _lineWidth;
        private readonly double _paperWidth;
        private readonly IWidthCalculator _widthCalculator;

        /// <summary>
        /// The block list is changed in place: space blocks are inserted and alignments rewritten.
        /// </summary>
        public AlignmentConsolidator(IList<TextBlock> blocks, double paperWidth, IWidthCalculator widthCalculator)
        {
            _blocks = blocks;
            _lineWidth = widthCalculator.GetWidth(paperWidth);
            _paperWidth = paperWidth;
            _widthCalculator = widthCalculator;
        }

        public void Consolidate()
        {
            Dictionary<Alignment, List<TextBlock>> alignedBlocks = _blocks.GroupBy(b => b.Alignment).ToDictionary(i => i.Key, i => i.ToList());

            // A single alignment needs no merging and the printer can align it itself.
            if (alignedBlocks.Count <= 1)
            {
                return;
            }

            Consolidate(alignedBlocks);
        }

        /// <summary>
        /// Inserts the padding after the last block with the given alignment; if none has it,
        /// nothing is inserted.
        /// </summary>
        private void AddSpaceBlock(Alignment afterLastBlockAlignment, double spaceNeeded, Alignment spaceBlockAlignment)
        {
            int spaceWidth = GetSpaceWidth();
            // Truncates, so padding may fall short by less than one space. Example: 50 units
            // needed with 12 per space gives 4 spaces, 2 units short.
            int charactersNeeded = (int)(spaceNeeded / spaceWidth);

            TextBlock spaceBlock = new TextBlock
            {
                Alignment = spaceBlockAlignment,
                Text = new string(' ', charactersNeeded)
            };

            for (int i = _blocks.Count - 1; i >= 0; i--)
            {
                if (_blocks[i].Alignment == afterLastBlockAlignment)
                {
                    _blocks.Insert(i + 1, spaceBlock);
                    break;
                }
            }
        }

        private int CalculateWidth(List<TextBlock> textBlocks)
        {
            return _widthCalculator.GetWidth(_paperWidth, textBlocks);
        }

        /// <summary>
        /// With two alignments present, the one missing picks the branch; with only one missing,
        /// the other two are non-null.
        /// </summary>
        private void Consolidate(Dictionary<Alignment, List<TextBlock>> alignedBlocks)
        {
            alignedBlocks.TryGetValue(Alignment.Center, out List<TextBlock>? centerBlocks);
            alignedBlocks.TryGetValue(Alignment.Left, out List<TextBlock>? leftBlocks);
            alignedBlocks.TryGetValue(Alignment.Right, out List<TextBlock>? rightBlocks);

            // Only reached with at least two alignments, so no left means right and centre are
            // both present.
            if (leftBlocks == null)
            {
                ConsolidateRightCenter(rightBlocks, centerBlocks);
            }
            else if (centerBlocks == null)
            {
                ConsolidateLeftRight(leftBlocks, rightBlocks);
            }
            else if (rightBlocks == null)
            {
                ConsolidateLeftCenter(leftBlocks, centerBlocks);
            }
            else
            {
                ConsolidateLeftCenterRight(leftBlocks, centerBlocks, rightBlocks);
            }
        }

        private void ConsolidateLeftCenter(List<TextBlock> leftBlocks, List<TextBlock> centerBlocks)
        {
            int leftWidth = CalculateWidth(leftBlocks);
            int centerWidth = CalculateWidth(centerBlocks);
            // Example: line width 48, centre width 10 gives 19 before the centre; with left width
            // 5, 14 units of padding are added.
            int freeSpaceNeededForCenterToBeCentered = (_lineWidth - centerWidth) / 2;
            if (freeSpaceNeededForCenterToBeCentered > leftWidth)
            {
                int spaceNeeded = freeSpaceNeededForCenterToBeCentered - leftWidth;
                AddSpaceBlock(Alignment.Left, spaceNeeded, Alignment.Left);
            }
            SetAlignment(centerBlocks, Alignment.Left);
        }

        private void ConsolidateLeftCenterRight(List<TextBlock> leftBlocks, List<TextBlock> centerBlocks, List<TextBlock> rightBlocks)
        {
            int leftWidth = CalculateWidth(leftBlocks);
            int centerWidth = CalculateWidth(centerBlocks);
            int rightWidth = CalculateWidth(rightBlocks);

            // The +1 rounds the left half up and the right half (line 264) down, so both together
            // cover the whole odd remainder. Example: 48 and 9 give 20 and 19.
            int freeSpaceNeededForCenterToBeCenteredTowardsLeft = (_lineWidth - centerWidth + 1) / 2;
            if (freeSpaceNeededForCenterToBeCenteredTowardsLeft > leftWidth)
            {
                int spaceNeeded = freeSpaceNeededForCenterToBeCenteredTowardsLeft - leftWidth;
                AddSpaceBlock(Alignment.Left, spaceNeeded, Alignment.Left);
            }

            int freeSpaceNeededForCenterToBeCenteredTowardsRight = (_lineWidth - centerWidth) / 2;
            if (freeSpaceNeededForCenterToBeCenteredTowardsRight > rightWidth)
            {
                int spaceNeeded = freeSpaceNeededForCenterToBeCenteredTowardsRight - rightWidth;
                // Padding goes after the centre and before the right text; all blocks end up
                // left-aligned, so order alone sets positions.
                AddSpaceBlock(Alignment.Center, spaceNeeded, Alignment.Left);
            }

            SetAlignment(centerBlocks, Alignment.Left);
            SetAlignment(rightBlocks, Alignment.Left);
        }

        private void ConsolidateRightCenter(List<TextBlock> rightBlocks, List<TextBlock> centerBlocks)
        {
            int rightWidth = CalculateWidth(rightBlocks);
            int centerWidth = CalculateWidth(centerBlocks);

            int freeSpaceNeededForCenterToBeCentered = (_lineWidth - centerWidth) / 2;
            if (freeSpaceNeededForCenterToBeCentered > rightWidth)
            {
                int spaceNeeded = freeSpaceNeededForCenterToBeCentered - rightWidth;
                // Padding after the centre pushes the right text to the edge while everything is
                // right-aligned, leaving the centre in the middle.
                AddSpaceBlock(Alignment.Center, spaceNeeded, Alignment.Right);
            }
            SetAlignment(centerBlocks, Alignment.Right);
        }

        private void ConsolidateLeftRight(List<TextBlock> leftBlocks, List<TextBlock> rightBlocks)
        {
            int leftWidth = CalculateWidth(leftBlocks);
            int rightWidth = CalculateWidth(rightBlocks);
            // When left and right already fill or overflow the line, no space is added and they
            // simply run together.
            if ((leftWidth + rightWidth) < _lineWidth)
            {
                int spaceNeeded = _lineWidth - leftWidth - rightWidth;
                AddSpaceBlock(Alignment.Left, spaceNeeded, Alignment.Left);
            }
            SetAlignment(rightBlocks, Alignment.Left);
        }

        /// <summary>
        /// Measures one space in the current paper width, so padding matches the calculator's
        /// units.
        /// </summary>
        private int GetSpaceWidth()
        {
            TextBlock spaceBlock = new TextBlock { Text = " " };
            return _widthCalculator.GetWidth(_paperWidth, spaceBlock);
        }

        private static void SetAlignment(List<TextBlock> blocks, Alignment alignment)
        {
            foreach (TextBlock block in blocks)
            {
                block.Alignment = alignment;
            }
        }
    }
}
