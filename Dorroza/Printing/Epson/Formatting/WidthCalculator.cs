/*
 * Computes text and line widths for the printer model given at construction, with paper size and
 * font selecting per-model constants. A block's width is its text length times a per-character
 * width, which is the font width multiplied by the block's Width factor.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Printing.Epson.Formatting;

internal class WidthCalculator : IWidthCalculator
{
    private readonly Model _model;

    public WidthCalculator(
        Model model
        )
    {
        _model = model;
    }

    public int GetWidth(double paperSize, IEnumerable<TextBlock> textBlocks)
    {
        // An empty sequence sums to 0.
        return textBlocks.Sum(t => GetWidth(paperSize, t));
    }

    public int GetWidth(double paperSize, TextBlock block)
    {
        var width = GetCharacterWidth(paperSize, block);
        // Example: a three-character block in font 1 with Width 2 on a T88 gives 3 * (12 * 2) =
        // 72.
        return block.Text.Length * width;
    }

    public int GetWidth(double paperSize)
    {
        if (_model == Model.T88)
        {
            // The double is matched exactly, so any size other than 58 gives 512.
            return paperSize == 58 ? 360 : 512;
        }

        if (_model == Model.L90 || _model == Model.L100)
        {
            if (paperSize == 80) return 576;
            // Sizes other than 80 and 58 fall to 280.
            return paperSize == 58 ? 420 : 280;
        }

        // Other models match only 57.5 and 69.5 exactly; any other size gives 200.
        return paperSize switch
        {
            57.5 => 150,
            69.5 => 180,
            _ => 200
        };
    }

    private int GetCharacterWidth(double paperSize, TextBlock block)
    {
        return GetFontWidth(paperSize, block.Font) * block.Width;
    }

    private int GetFontWidth(double paperSize, int font)
    {
        if (_model == Model.T88)
        {
            return font == 1 ? 12 : 9;
        }

        if (_model == Model.L90 || _model == Model.L100)
        {
            if (font == 1)
            {
                return paperSize == 58 ? 13 : 12;
            }

            return paperSize == 58 ? 10 : 9;
        }

        // Every font value other than 1 takes the second width.
        return font == 1 ? 6 : 5;
    }

}
