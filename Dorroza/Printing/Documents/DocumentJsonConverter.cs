/*
 * Converts a Document to and from JSON by hand, with one read helper and one write helper for each
 * level: document, lines, then text blocks. Read walks the token stream forward and sends each
 * property name through a switch. Any name it does not know throws JsonException. Write leaves out
 * line and block properties that equal their defaults, and the readers start from objects built
 * with those same defaults, so an omitted value reads back unchanged. Only a line's Cut, Feed and
 * Blocks are handled; its Image and QRCode are neither written nor read.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dorroza.Printing.Documents;

internal class DocumentJsonConverter : JsonConverter<Document>
{
    /// <summary>
    /// Entered with the reader on a block's StartObject. Returns with it on the token after the
    /// matching EndObject, which is either the next block's StartObject or the array's EndArray.
    /// </summary>
    private static TextBlock ReadBlock(ref Utf8JsonReader reader)
    {
        reader.Read();

        // Text is required, so it starts empty, and a block with no Text property reads as empty
        // text; every other property keeps its TextBlock initializer, such as Color 1.
        TextBlock block = new()
        {
            Text = string.Empty
        };

        while (reader.TokenType != JsonTokenType.EndObject)
        {
            var str = reader.GetString()!;
            reader.Read();
            switch (str)
            {
                case "Align":
                    block.Alignment = (Alignment)reader.GetInt32();
                    break;
                case "Bold":
                    block.Bold = reader.GetBoolean();
                    break;
                case "Color":
                    block.Color = reader.GetInt32();
                    break;
                case "DoubleStrike":
                    block.DoubleStrike = reader.GetBoolean();
                    break;
                case "Fill":
                    block.Fill = reader.GetBoolean();
                    break;
                case "Font":
                    block.Font = reader.GetInt32();
                    break;
                case "Height":
                    block.Height = reader.GetInt32();
                    break;
                case "Reverse":
                    block.Reverse = reader.GetBoolean();
                    break;
                case "Smooth":
                    block.Smooth = reader.GetBoolean();
                    break;
                case "Underline":
                    block.Underline = (Underline)reader.GetInt32();
                    break;
                case "Text":
                    block.Text = reader.GetString()!;
                    break;
                case "Width":
                    block.Width = reader.GetInt32();
                    break;
                default:
                    throw new JsonException($"Unknown property {str}.");
            }
            // Steps past the scalar value onto the next property name, or onto the EndObject that
            // ends the loop.
            reader.Read();
        }

        reader.Read();
        return block;
    }

    /// <summary>
    /// Entered on the Blocks StartArray and returns still on its EndArray; the Read that ReadLine
    /// does after each property moves past it. An empty array gives an empty list.
    /// </summary>
    private static List<TextBlock> ReadBlocks(ref Utf8JsonReader reader)
    {
        reader.Read();
        var result = new List<TextBlock>();

        while (reader.TokenType != JsonTokenType.EndArray)
        {
            var block = ReadBlock(ref reader);
            result.Add(block);
        }

        return result;
    }

    private static Line ReadLine(ref Utf8JsonReader reader)
    {
        // A new Line starts with Feed 1 and the default Cut, matching what WriteLine omits. Blocks
        // stays null when the property is absent.
        Line line = new();
        reader.Read();
        while (reader.TokenType != JsonTokenType.EndObject)
        {
            var str = reader.GetString()!;
            reader.Read();
            switch (str)
            {
                case "Blocks":
                    line.Blocks = ReadBlocks(ref reader);
                    break;
                case "Cut":
                    line.Cut = (Cut)reader.GetInt32();
                    break;
                case "Feed":
                    line.Feed = reader.GetInt32();
                    break;
                default:
                    throw new JsonException($"Unknown property {str}.");
            }
            reader.Read();
        }
        reader.Read();
        return line;
    }

    /// <summary>
    /// Entered on the Lines StartArray. Unlike ReadBlocks, it also reads past the EndArray before
    /// returning.
    /// </summary>
    private static List<Line> ReadLines(ref Utf8JsonReader reader)
    {
        reader.Read();
        var result = new List<Line>();

        while (reader.TokenType != JsonTokenType.EndArray)
        {
            var line = ReadLine(ref reader);
            result.Add(line);
        }

        reader.Read();
        return result;
    }

    /// <summary>
    /// Writes only the properties that differ from the TextBlock defaults, and always writes Text.
    /// For example, a block with Bold true and Height 2 becomes
    /// {"Bold":true,"Height":2,"Text":...}.
    /// </summary>
    private static void WriteBlock(TextBlock block, Utf8JsonWriter writer)
    {
        writer.WriteStartObject();
        if (block.Alignment != default)
            writer.WriteNumber("Align", (int)block.Alignment);
        if (block.Bold)
            writer.WriteBoolean("Bold", true);
        if (block.Color != 1)
            writer.WriteNumber("Color", block.Color);
        if (block.DoubleStrike)
            writer.WriteBoolean("DoubleStrike", true);
        if (block.Fill)
            writer.WriteBoolean("Fill", true);
        if (block.Font != 1)
            writer.WriteNumber("Font", block.Font);
        if (block.Height != 1)
            writer.WriteNumber("Height", block.Height);
        if (block.Reverse)
            writer.WriteBoolean("Reverse", true);
        if (block.Smooth)
            writer.WriteBoolean("Smooth", true);
        if (block.Underline != default)
            writer.WriteNumber("Underline", (int)block.Underline);
        if (block.Width != 1)
            writer.WriteNumber("Width", block.Width);
        writer.WriteString("Text", block.Text);
        writer.WriteEndObject();
    }

    private static void WriteBlocks(List<TextBlock> blocks, Utf8JsonWriter writer)
    {
        writer.WriteStartArray("Blocks");
        foreach (var block in blocks)
        {
            WriteBlock(block, writer);
        }
        writer.WriteEndArray();
    }

    private static void WriteLine(Line line, Utf8JsonWriter writer)
    {
        writer.WriteStartObject();
        if (line.Cut != default)
            writer.WriteNumber("Cut", (int)line.Cut);
        if (line.Feed != 1)
            writer.WriteNumber("Feed", line.Feed);
        // A null Blocks list writes no Blocks property, which reads back as null.
        if (line.Blocks != null)
            WriteBlocks(line.Blocks, writer);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Writes an unnamed array; Write places the Lines property name before calling this.
    /// </summary>
    private static void WriteLines(List<Line> lines, Utf8JsonWriter writer)
    {
        writer.WriteStartArray();
        foreach (var line in lines)
        {
            WriteLine(line, writer);
        }
        writer.WriteEndArray();
    }

    /// <summary>
    /// Requires the reader on the document's StartObject and throws JsonException otherwise. A
    /// missing Lines property leaves an empty list, and a missing Width leaves 0.
    /// </summary>
    public override Document? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException();
        }

        reader.Read();
        Document document = new()
        {
            Lines = []
        };

        while (reader.TokenType != JsonTokenType.EndObject)
        {
            var str = reader.GetString()!;
            reader.Read();
            switch (str)
            {
                case "Width":
                    document.Width = reader.GetDouble();
                    break;
                case "Lines":
                    document.Lines = ReadLines(ref reader);
                    break;
                default:
                    throw new JsonException($"Unknown property {str}.");
            }
            reader.Read();
        }

        reader.Read();
        return document;
    }

    public override void Write(Utf8JsonWriter writer, Document value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        // Width is always written, even at 0, unlike the defaulted line and block properties.
        writer.WriteNumber("Width", value.Width);
        writer.WritePropertyName("Lines");
        WriteLines(value.Lines, writer);
        writer.WriteEndObject();
    }
}
