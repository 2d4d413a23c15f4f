/*
 * Reshapes a document line's text blocks so their count equals the number of elements in a
 * template line, letting the comparer pair them one to one. Balance merges all blocks into one
 * when the template has a single element, or splits a single block by trying strategies in order:
 * a left/right alignment split (tab first, then a double-space gap or a central space), token
 * extraction, then plain single spaces. Alignment splits recurse into SplitDocument for each side
 * on fresh lists. Each strategy changes the caller's block list only when it succeeds, so a failed
 * attempt leaves the line as it was for the next one.
 */
using Dorroza.Printing.Templates;
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Ingestion.Printer.Generation.Resolution;

using Text = Dorroza.Printing.Templates.Elements.Text;

internal class LineBalancer(ITokenExtractorFactory tokenExtractorFactory) : ILineBalancer
{
    /// <summary>
    /// Supplies the extractor that SplitTokens builds for each block and element set it has to
    /// split.
    /// </summary>
    private readonly ITokenExtractorFactory _tokenExtractorFactory = tokenExtractorFactory;

    /// <summary>
    /// Several blocks against several elements returns false untouched, since only one-to-many
    /// splits and many-to-one merges are tried. Fill elements are dropped from the split targets,
    /// so a Fill plus two Text elements asks for two blocks.
    /// </summary>
    public bool Balance(Printing.Documents.Line document, Line template)
    {
        var hasSingleBlock = document.Blocks.Count == 1;
        if (hasSingleBlock)
        {
            var textElements = template.Elements.OfType<Text>().ToList();
            return SplitDocument(document.Blocks, textElements);
        }
        var hasSingleElement = template.Elements.Count == 1;
        // A merge succeeds only when every block shares the first block's style; zero blocks also
        // count as merged.
        return hasSingleElement && MergeDocument(document.Blocks);
    }

    /// <summary>
    /// Joins style-identical blocks before balancing; a null or single-block list is left alone,
    /// and a style mismatch silently keeps the blocks separate.
    /// </summary>
    public void Merge(Printing.Documents.Line document)
    {
        var hasMultipleBlocks = document.Blocks?.Count > 1;
        if (hasMultipleBlocks)
        {
            MergeDocument(document.Blocks);
        }
    }

    /// <summary>
    /// Finds where the right-aligned part starts. With one right element it cuts after the last
    /// double space, e.g. "Total    12.50" has its last "  " at 7, so the right part starts at 9
    /// and the left trims to "Total".
    /// </summary>
    private static int CalculateSplitIndex(string text, List<Text> rightElements, List<Text> leftElements)
    {
        if (rightElements.Count == 1)
        {
            var splitIndex = text.LastIndexOf("  ");
            // The gap may not fall inside the shortest text the required left elements can take.
            var cannotSplit = splitIndex == -1 || splitIndex < GetMinLength(leftElements);
            if (cannotSplit)
            {
                // Without a usable gap, an optional right element lets the whole text go left
                // (text.Length marks an empty right side); otherwise -1 reports failure.
                var remainderOptional = rightElements[0].Optional;
                return remainderOptional ? text.Length : -1;
            }
            // A gap at the very end would leave nothing for the right side, so it counts as no
            // gap.
            var splitSpaceAtEnd = splitIndex == text.Length - 2;
            if (splitSpaceAtEnd)
            {
                var remainderOptional = rightElements[0].Optional;
                return remainderOptional ? text.Length : -1;
            }
            return splitIndex + 2;
        }
        // With several right elements the text is halved only if the middle character is a space,
        // e.g. "AB CD" has length 5 and a space at 2.
        var centerIndex = text.Length / 2;
        var textAtCenter = text[centerIndex];
        var isSpaceAtCenter = textAtCenter == ' ';
        return isSpaceAtCenter ? centerIndex : -1;
    }

    private static Printing.Documents.TextBlock CreateBlock(Printing.Documents.TextBlock sourceBlock, string newText)
    {
        var block = sourceBlock.Clone();
        block.Text = newText;
        return block;
    }

    /// <summary>
    /// Lower bound for the left side: literal tokens count in full and each replaceable token as
    /// one character, skipping optional elements. E.g. "No." plus one replaceable gives 4.
    /// </summary>
    private static int GetMinLength(List<Text> elements)
    {
        var length = 0;
        foreach (var element in elements)
        {
            var elementOptional = element.Optional;
            if (!elementOptional)
            {
                foreach (var token in element.Tokens)
                {
                    length += token.IsReplaceable ? 1 : token.Value.Length;
                }
            }
        }
        return length;
    }

    /// <summary>
    /// All styles are checked before any text moves, so a mismatch returns false with the list
    /// untouched; texts are then appended into the first block in order.
    /// </summary>
    private static bool MergeDocument(List<Printing.Documents.TextBlock> blocks)
    {
        for (var i = 1; i < blocks.Count; i++)
        {
            var block = blocks[i];
            var firstBlock = blocks[0];
            var styleEquals = block.StyleEquals(firstBlock);
            if (!styleEquals)
            {
                return false;
            }
        }
        while (blocks.Count > 1)
        {
            var block = blocks[1];
            blocks[0].Text += block.Text;
            blocks.RemoveAt(1);
        }
        return true;
    }

    /// <summary>
    /// The first block is kept before clearing so every new block copies its style; the list must
    /// not be empty.
    /// </summary>
    private static void ReplaceBlocks(List<Printing.Documents.TextBlock> blocks, IEnumerable<string> values)
    {
        var block = blocks[0];
        blocks.Clear();
        foreach (var value in values)
        {
            var newBlock = CreateBlock(block, value);
            blocks.Add(newBlock);
        }
    }

    private bool SplitAlignments(List<Printing.Documents.TextBlock> blocks, List<Text> elements)
    {
        // Applies only when the elements use exactly two alignments, Left and Right; anything else
        // falls through to the other strategies.
        var align = elements.GroupBy(x => x.Align).ToDictionary(i => i.Key, i => i.ToList());
        var twoAlignments = align.Count == 2;
        if (!twoAlignments || !align.TryGetValue(Alignment.Left, out var leftElements) ||
            !align.TryGetValue(Alignment.Right, out var rightElements))
        {
            return false;
        }
        // Spacing is tried only when there is no tab or the tab split fails.
        var splitByTab = SplitAlignmentsByTab(blocks, leftElements, rightElements);
        return splitByTab || SplitAlignmentsBySpacing(blocks, leftElements, rightElements);
    }

    /// <summary>
    /// Both sides split recursively on their own one-block lists, so the caller's blocks are
    /// replaced only after left and right both reach their element counts.
    /// </summary>
    private bool SplitAlignmentsBySpacing(List<Printing.Documents.TextBlock> blocks, List<Text> leftElements, List<Text> rightElements)
    {
        var text = blocks[0].Text;
        var splitIndex = CalculateSplitIndex(text, rightElements, leftElements);
        var cannotSplit = splitIndex == -1;
        if (cannotSplit)
        {
            return false;
        }
        var leftString = text[..splitIndex].Trim();
        var leftBlocks = new List<Printing.Documents.TextBlock>([CreateBlock(blocks[0], leftString)]);
        var splitLeft = SplitDocument(leftBlocks, leftElements);
        if (!splitLeft)
        {
            return false;
        }
        // An index equal to the text length comes from an optional right element with no text,
        // giving an empty right block.
        var split = splitIndex != text.Length;
        var rightString = split ? text[splitIndex..].Trim() : string.Empty;
        var rightBlocks = new List<Printing.Documents.TextBlock>([CreateBlock(blocks[0], rightString)]);
        var splitRight = SplitDocument(rightBlocks, rightElements);
        if (!splitRight)
        {
            return false;
        }
        blocks.Clear();
        blocks.AddRange(leftBlocks);
        blocks.AddRange(rightBlocks);
        return true;
    }

    /// <summary>
    /// Cuts at the first tab; the left keeps its spaces, while the right starts at the tab and is
    /// trimmed of it.
    /// </summary>
    private bool SplitAlignmentsByTab(List<Printing.Documents.TextBlock> blocks, List<Text> leftElements, List<Text> rightElements)
    {
        var text = blocks[0].Text;
        var tabIndex = text.IndexOf('\t');
        var hasTab = tabIndex != -1;
        if (!hasTab)
        {
            return false;
        }
        var leftString = text[..tabIndex];
        var leftBlocks = new List<Printing.Documents.TextBlock>([CreateBlock(blocks[0], leftString)]);
        var splitLeft = SplitDocument(leftBlocks, leftElements);
        if (!splitLeft)
        {
            return false;
        }
        var rightString = text[tabIndex..].Trim();
        var rightBlocks = new List<Printing.Documents.TextBlock>([CreateBlock(blocks[0], rightString)]);
        var splitRight = SplitDocument(rightBlocks, rightElements);
        if (!splitRight)
        {
            return false;
        }
        blocks.Clear();
        blocks.AddRange(leftBlocks);
        blocks.AddRange(rightBlocks);
        return true;
    }

    /// <summary>
    /// Recursion from an alignment split passes a single alignment group, so it never re-enters
    /// another alignment split.
    /// </summary>
    private bool SplitDocument(List<Printing.Documents.TextBlock> blocks, List<Text> elements)
    {
        var match = blocks.Count == elements.Count;
        if (match)
        {
            return true;
        }
        var splitAlignments = SplitAlignments(blocks, elements);
        if (splitAlignments)
        {
            return true;
        }
        var splitTokens = SplitTokens(blocks, elements);
        return splitTokens || SplitSpaces(blocks, elements);
    }

    /// <summary>
    /// Needs exactly one piece per element; spaces inside values or doubled spaces change the count
    /// and fail.
    /// </summary>
    private static bool SplitSpaces(List<Printing.Documents.TextBlock> blocks, List<Text> elements)
    {
        var values = blocks[0].Text.Split(' ');
        var match = values.Length == elements.Count;
        if (match)
        {
            for (var i = 0; i < elements.Count - 1; i++)
            {
                var nextIndex = i + 1;
                var nextElement = elements[nextIndex];
                var currentElement = elements[i];
                // Puts back a separator the split consumed: "Qty " followed by an empty optional
                // element splits into "Qty" and "", and the space is restored to give "Qty ".
                var optional = nextElement.Optional;
                var noText = values[nextIndex] == string.Empty;
                var emptyElement = optional && noText;
                var hasTrailingSpace = currentElement.Value.EndsWith(' ');
                if (emptyElement && hasTrailingSpace)
                {
                    values[i] += " ";
                }
            }
            ReplaceBlocks(blocks, values);
            return true;
        }
        return false;
    }

    private bool SplitTokens(List<Printing.Documents.TextBlock> blocks, List<Text> elements)
    {
        // Token extraction runs only when the blocks share one alignment and the elements share
        // one alignment with the same name, compared through ToString.
        var blockAlignments = blocks.Select(x => x.Alignment).Distinct().ToList();
        var templateAlignments = elements.Select(x => x.Align).Distinct().ToList();
        var alignmentsMatch = blockAlignments.Count == 1 && templateAlignments.Count == 1 &&
                              blockAlignments[0].ToString() == templateAlignments[0].ToString();
        if (!alignmentsMatch)
        {
            return false;
        }
        var extractor = _tokenExtractorFactory.CreateExtractor(blocks[0], elements);
        var extractedValues = extractor.Extract();
        // A null result means the text did not fit the tokens; the blocks are left as they were.
        if (extractedValues == null)
        {
            return false;
        }
        ReplaceBlocks(blocks, extractedValues);
        return true;
    }
}
