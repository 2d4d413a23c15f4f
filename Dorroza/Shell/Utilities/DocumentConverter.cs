/*
 * Turns a print Document into an HTML preview returned as a MarkupString. ToHtml first derives the
 * line width in characters and in pixels from the paper width in millimetres. It then walks the
 * lines in order, emitting an image icon, a QR code SVG from IQRCodeUtility, and the text blocks
 * as styled spans. Feed spacer rows and cut rules follow each line. ProcessBlock and BuildStyle
 * read the _characterWidth and _lineHasDoubleHeight fields set by ToHtml, so they are only
 * meaningful while a ToHtml call is running.
 */
using Cut = Dorroza.Printing.Documents.Cut;
using Line = Dorroza.Printing.Documents.Line;
using Microsoft.AspNetCore.Components;
using Dorroza.Printing.Documents;
using Dorroza.Printing.Templates.Elements;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Net;
using QRCoder;

namespace Dorroza.Shell.Utilities;

internal class DocumentConverter : IDocumentConverter
{
    private IQRCodeUtility _qrCodeUtility;
    /// <summary>
    /// Characters per line for the document being converted; Fill blocks repeat their text this
    /// many times.
    /// </summary>
    private int _characterWidth;
    private int _pixelWidth;
    /// <summary>
    /// True when any block on the current line has Height &gt; 1. BuildStyle then gives the line's
    /// single-height blocks extra top margin.
    /// </summary>
    private bool _lineHasDoubleHeight;

    public DocumentConverter(IQRCodeUtility qrCodeUtility)
    {
        _qrCodeUtility = qrCodeUtility;
    }

    public MarkupString ToHtml(Document document)
    {
        var builder = new StringBuilder();
        int lineNumber = 0;
        // A width of 0 means unset and becomes 80mm. For 80mm, MmToCharacters gives 80/1.67 = 47
        // characters and MmToPixels gives 80/25.4*130 = 409px.
        var width = document.Width == 0 ? 80 : document.Width;


        _characterWidth = MmToCharacters(width);
        _pixelWidth = MmToPixels(width);

        builder.Append($"<div style='width: {_pixelWidth}px; font-family: monospace; white-space: pre-wrap;'>");

        foreach (Line line in document.Lines)
        {
            lineNumber++;

            // A line with null Blocks yields false, because the null-conditional gives null and
            // null == true is false.
            _lineHasDoubleHeight = line.Blocks?.Any(b => b.Height > 1) == true;

            builder.Append("<div style=\"margin-top: 4px;\">");

            if (line.Image is not null)
            {
                // The image data is not drawn; a fixed, centered 80px image icon marks where the
                // image sits.
                builder.Append("<svg class=\"mud-icon-root mud-svg-icon mud-icon-size-medium\" style=\"display: block; width: 80px; height: 80px; margin: 10px auto;\" focusable=\"false\" viewBox=\"0 0 24 24\" aria-hidden=\"true\" role=\"img\"><!--!--><path d=\"M0 0h24v24H0z\" fill=\"none\"></path><path d=\"M21 19V5c0-1.1-.9-2-2-2H5c-1.1 0-2 .9-2 2v14c0 1.1.9 2 2 2h14c1.1 0 2-.9 2-2zM8.5 13.5l2.5 3.01L14.5 12l4.5 6H5l3.5-4.5z\"></path></svg>");
            }

            if (line.QRCode is not null)
            {
                var align = line.QRCode.Align switch
                {
                    Alignment.Left => "left",
                    Alignment.Right => "right",
                    _ => "center"
                };

                // Any level not listed falls back to the highest level, H.
                var eccLevel = line.QRCode.ErrorCorrectionLevel switch
                {
                    ErrorCorrectionLevel.L => QRCoder.QRCodeGenerator.ECCLevel.L,
                    ErrorCorrectionLevel.M => QRCoder.QRCodeGenerator.ECCLevel.M,
                    ErrorCorrectionLevel.Q => QRCoder.QRCodeGenerator.ECCLevel.Q,
                    ErrorCorrectionLevel.H => QRCoder.QRCodeGenerator.ECCLevel.H,
                    _ => QRCoder.QRCodeGenerator.ECCLevel.H
                };

                builder.Append($"<div style=\"width: 100%; text-align: {align};\">");

                // QR size is given in sixteenths of the pixel width. For example, 409px / 16 *
                // Size 4 = 102.25, which floors to 102px.
                int qrSize = (int)Math.Floor(((decimal)_pixelWidth / 16M) * line.QRCode.Size);
                builder.Append(_qrCodeUtility.Build(new QRCodeUtility.Options
                {
                    Value = line.QRCode.Data,
                    SizePx = qrSize,
                    Ecc = eccLevel
                }));

                builder.Append("</div>");
            }

            if (line.Blocks is not null)
            {
                // Right-aligned blocks use float: right, and the first floated element ends up
                // rightmost. Emitting them in reverse keeps their original left-to-right order,
                // and placing them before the other blocks lets them share the same row.
                foreach (TextBlock block in line.Blocks.Where(i => i.Alignment == Alignment.Right).Reverse())
                {
                    builder.Append(ProcessBlock(block));
                }

                foreach (TextBlock block in line.Blocks.Where(i => i.Alignment != Alignment.Right))
                {
                    builder.Append(ProcessBlock(block));
                }
            }

            builder.Append("</div>");

            // Clears the floats so the next line starts below every block of this one.
            builder.Append("<div style=\"clear: both;\"></div>");

            // Feed counts the current line. Feed 3 adds two blank rows, and 0 or 1 adds none.
            for (int i = 1; i < line.Feed; i++)
            {
                builder.Append($"<div style=\"clear: both; margin-top: 4px;\">&nbsp;</div>");
            }

            // A cut shows as a rule, except after the last line, where it would only close the
            // preview.
            if (line.Cut != Cut.None && lineNumber != document.Lines.Count)
            {
                builder.Append($"<hr style=\"clear: both; border: solid 1px black;\" />");
            }
        }

        builder.Append("</div>");

        return new MarkupString(builder.ToString());
    }

    private string ProcessBlock(TextBlock block)
    {
        // A null Text renders as empty. The Fill branch repeats block.Text, and repeating null
        // also concatenates to empty.
        var text = block.Text ?? "";

        if (block.Fill)
        {
            text = string.Concat(Enumerable.Repeat(block.Text, _characterWidth));
        }

        // Encoding happens before tabs are replaced so the &emsp; entity is not escaped itself.
        text = WebUtility.HtmlEncode(text).Replace("\t", "&emsp;");

        string style = BuildStyle(block);

        return $"<span style='{style}'>{text}</span>";
    }

    private string BuildStyle(TextBlock block)
    {
        var styles = new List<string>();

        if (block.Alignment == Alignment.Center)
        {
            styles.Add("display: block; margin: 0 auto; width: fit-content;");
        }
        else if (block.Alignment == Alignment.Right)
        {
            styles.Add("float: right;");
        }

        // Width and Height act as scale multipliers. The transform origin follows the alignment so
        // the enlarged text grows away from the side it is anchored to.
        if (block.Height > 1 || block.Width > 1)
        {
            styles.Add($"transform: scale({block.Width}, {block.Height}) !important;");

            if (block.Alignment == Alignment.Left)
            {
                styles.Add($"transform-origin: left top;");
            }
            else if (block.Alignment == Alignment.Center)
            {
                styles.Add($"transform-origin: center top;");
            }
            else if (block.Alignment == Alignment.Right)
            {
                styles.Add($"transform-origin: right top;");
            }
        }

        // A CSS transform reserves no extra layout space. So a tall block gets 18px below it, and
        // ordinary blocks on a line with a tall block get 14px above.
        if (block.Height > 1)
        {
            styles.Add($"margin-bottom: 18px;");
        }
        else
        {
            if (_lineHasDoubleHeight)
            {
                styles.Add($"margin-top: 14px;");
            }
        }

        if (block.Bold)
        {
            styles.Add("font-weight: bold !important;");
        }

        if (block.Underline != Underline.None)
        {
            styles.Add("text-decoration: underline !important;");
        }

        if (block.Reverse)
        {
            styles.Add($"background-color: black !important; color: white !important;");
        }

        // Any Color value above 1 is shown as red.
        if (block.Color > 1)
        {
            styles.Add($"color: Red !important;");
        }

        return string.Join(" ", styles);
    }

    /// <summary>
    /// Converts millimetres to pixels at the given dpi, truncating toward zero.
    /// </summary>
    public static int MmToPixels(double mm, double dpi = 130)
    {
        return (int)((mm / 25.4) * dpi);
    }

    public static int MmToCharacters(double mm, double fontWidthMm = 1.67)
    {
        return (int)(mm / fontWidthMm);
    }

    /// <summary>
    /// Convert defaults to 203 dpi, unlike MmToPixels' 130. For example, 80mm gives (639, 47).
    /// </summary>
    public static (int, int) Convert(double mm, double dpi = 203, double fontWidthMm = 1.67)
    {
        return (MmToPixels(mm, dpi), MmToCharacters(mm, fontWidthMm));
    }
}
