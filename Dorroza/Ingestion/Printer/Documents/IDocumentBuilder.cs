/*
 * Defines the state that command classes set: text, feeds, formatting, code page and image. Build
 * produces a Document from that state, and Reset is the call the initialize command makes.
 */
using Dorroza.Printing.Documents;

namespace Dorroza.Ingestion.Printer.Documents;

internal interface IDocumentBuilder
{
    void AddText(byte[] textBytes);

    Document Build();

    void Feed(int lineCount);

    void Reset();

    void SetAlignment(Alignment alignment);

    void SetBold(bool enabled);

    void SetCodePage(int codePage);

    void SetCharacterSize(int height, int width);

    void SetDoubleStrike(bool enabled);

    void SetFont(int font);

    void SetImage(byte kc1, byte kc2);

    void SetReverse(bool enabled);

    void SetSmoothing(bool enabled);

    void SetUnderline(Underline underline);
}
