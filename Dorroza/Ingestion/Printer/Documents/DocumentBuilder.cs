/*
 * Turns a stream of formatting and content calls into a Document. Setters change one shared
 * Format, AddText copies that format into a text block on the open line, and Feed or SetImage
 * close the open line. Build hands out the collected lines and starts a new document but keeps the
 * current format, while Reset also restores the format defaults.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Documents;

internal class DocumentBuilder : IDocumentBuilder
{
    private readonly Format _format = new();
    private readonly List<Line> _lines = [];
    private Line? _currentLine = null;

    /// <summary>
    /// Each block copies the format fields at call time, so a later setter call affects only text
    /// added after it.
    /// </summary>
    public void AddText(byte[] textBytes)
    {
        Line line = EnsureCurrentLine();

        TextBlock textBlock = new()
        {
            Alignment = _format.Alignment,
            Bold = _format.Bold,
            DoubleStrike = _format.DoubleStrike,
            Font = _format.Font,
            Height = _format.Height,
            Reverse = _format.Reverse,
            Smooth = _format.Smoothing,
            Text = GetText(textBytes),
            Underline = _format.Underline,
            Width = _format.Width
        };

        (line.Blocks ??= []).Add(textBlock);
    }

    public Document Build()
    {
        Document document = new()
        {
            Lines = _lines.ToList()
        };

        _lines.Clear();
        _currentLine = null;

        return document;
    }

    /// <summary>
    /// Closing an open line counts as one feed. With a line open, a feed of 1 only closes it, while
    /// a feed of 3 closes it and still adds a Feed 3 line. Zero or negative counts add nothing.
    /// </summary>
    public void Feed(int lineCount)
    {
        bool createNewline = true;

        if (_currentLine != null)
        {
            _currentLine = null;
            if (lineCount == 1)
                createNewline = false;
        }

        if (lineCount > 0 && createNewline)
        {
            Line line = new() { Feed = lineCount };
            _lines.Add(line);
        }
    }

    public void Reset()
    {
        _format.Reset();
        _lines.Clear();
        _currentLine = null;
    }

    public void SetAlignment(Alignment alignment) => _format.Alignment = alignment;
    public void SetBold(bool enabled) => _format.Bold = enabled;
    public void SetCharacterSize(int height, int width) { _format.Height = height; _format.Width = width; }
    public void SetCodePage(int codePage) => _format.CodePage = codePage;
    public void SetDoubleStrike(bool enabled) => _format.DoubleStrike = enabled;
    public void SetFont(int font) => _format.Font = font;

    /// <summary>
    /// An image always gets its own line, so text added afterwards starts a new one.
    /// </summary>
    public void SetImage(byte kc1, byte kc2)
    {
        Line line = new()
        {
            Image = new()
            {
                KeyCode1 = kc1,
                KeyCode2 = kc2
            }
        };

        _lines.Add(line);
        _currentLine = null;
    }

    public void SetReverse(bool enabled) => _format.Reverse = enabled;
    public void SetSmoothing(bool enabled) => _format.Smoothing = enabled;
    public void SetUnderline(Underline underline) => _format.Underline = underline;

    private Line EnsureCurrentLine()
    {
        if (_currentLine == null)
        {
            _currentLine = new Line();
            _lines.Add(_currentLine);
        }

        return _currentLine;
    }

    /// <summary>
    /// Decodes with the code page set last, which is 437 by default.
    /// </summary>
    private string GetText(byte[] textBytes)
    {
        return System.Text.Encoding.GetEncoding(_format.CodePage).GetString(textBytes);
    }
}
