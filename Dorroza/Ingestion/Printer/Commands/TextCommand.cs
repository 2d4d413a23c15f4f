/*
 * Collects a run of printable bytes and passes it to the builder's AddText.
 */
using System;
using Dorroza.Ingestion.Printer.Documents;

namespace Dorroza.Ingestion.Printer.Commands;

internal class TextCommand(IDocumentBuilder documentBuilder) : ICommand
{
    private readonly IDocumentBuilder _documentBuilder = documentBuilder;

    /// <summary>
    /// An empty code marks this as the command for data that starts with no control code.
    /// </summary>
    public byte[] Code { get; } = Array.Empty<byte>();

    public byte[] Execute(byte[] data)
    {
        int length = CalculateTextLength(data);

        byte[] bytes = data;
        // A copy is made only when a control byte cuts the run short. If the first byte is a
        // control byte, AddText gets an empty array.
        if (length != data.Length)
        {
            bytes = data[..length];
        }

        _documentBuilder.AddText(bytes);

        return [];
    }

    public int GetPayloadLength(byte[] data)
    {
        return CalculateTextLength(data);
    }

    private static int CalculateTextLength(byte[] data)
    {
        var length = 0;

        // The run stops at the first byte below 0x20 other than tab, so the bytes "AB\tC\n" give a
        // length of 4.
        while (length < data.Length && (data[length] >= 0x20 || data[length] == 0x09))
        {
            length++;
        }

        return length;
    }
}
