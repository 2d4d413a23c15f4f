/*
 * Renders QR codes as SVG markup. Build encodes the text with QRCoder and passes the resulting
 * module matrix to BuildFromMatrix. That method draws a light background square and then one dark
 * rectangle for each horizontal run of dark modules. One viewBox unit is one module, and the quiet
 * zone is added as an offset. The width and height attributes scale the drawing to SizePx, and
 * crispEdges keeps module edges sharp.
 */
using System;
using System.Text;
using QRCoder;
using System.Collections;

namespace Dorroza.Shell.Utilities;

internal class QRCodeUtility : IQRCodeUtility
{
    /// <summary>
    /// Init-only settings for Build; each has a usable default.
    /// </summary>
    public sealed class Options
    {
        public double CornerRadius { get; init; } = 0;
        public string Value { get; init; } = string.Empty;
        public int SizePx { get; init; } = 256;
        public QRCodeGenerator.ECCLevel Ecc { get; init; } = QRCodeGenerator.ECCLevel.H; // High error correction
        public int QuietZoneModules { get; init; } = 4; // Quiet zone in modules (typically 4)
        public string DarkColor { get; init; } = "#000";
        public string LightColor { get; init; } = "#fff";
        public bool ForceUtf8 { get; init; } = true; // Safer for Unicode data
    }

    public string Build(Options opts)
    {
        // Null, empty or whitespace input gives an empty string, so nothing is drawn.
        if (string.IsNullOrWhiteSpace(opts.Value))
            return string.Empty;

        using var gen = new QRCodeGenerator();
        // The UTF-8 byte order mark is off and the version is -1, which lets QRCoder choose the
        // smallest version that fits the data.
        using var data = gen.CreateQrCode(opts.Value, opts.Ecc, opts.ForceUtf8, false, QRCodeGenerator.EciMode.Utf8, -1);

        return BuildFromMatrix(data.ModuleMatrix, opts.SizePx, opts.QuietZoneModules, opts.DarkColor, opts.LightColor, opts.CornerRadius);
    }

    public string BuildFromMatrix(IList moduleMatrix, int sizePx = 256, int quiet = 4, string dark = "#000", string light = "#fff", double cornerRadius = 0)
    {
        if (moduleMatrix == null || moduleMatrix.Count == 0)
            return string.Empty;

        int n = moduleMatrix.Count;                 // modules per side
        // For example, 25 rows with quiet 4 gives a 33-unit viewBox; at 256px, each unit is about
        // 7.76px.
        int total = n + (quiet * 2);                 // total modules incl. quiet zone

        var sb = new StringBuilder(16 * 1024);
        sb.Append($"<svg xmlns='http://www.w3.org/2000/svg'");
        sb.Append($" width='{sizePx}' height='{sizePx}'");
        sb.Append($" viewBox='0 0 {total} {total}'");
        sb.Append($" shape-rendering='crispEdges' aria-label='QR code'>");

        // Background
        sb.Append($"<rect width='{total}' height='{total}' fill='{light}'/>");

        // Rounded corners
        bool hasRadius = cornerRadius > 0;
        // The radius is capped at 0.5 because rows are one unit tall; a single-module run with r
        // 0.5 becomes a circle.
        double r = hasRadius ? Math.Clamp(cornerRadius, 0.0, 0.5) : 0;

        // Draw dark modules as run-length merged rectangles, start at (quiet, quiet)
        for (int y = 0; y < n; y++)
        {
            // Each row of the matrix is a BitArray in which true means a dark module.
            BitArray bits = (BitArray)moduleMatrix[y];

            // -1 means no dark run is open in this row.
            int runStart = -1;
            for (int x = 0; x < n; x++)
            {
                bool dark_ = bits[x];

                if (dark_ && runStart < 0)
                {
                    runStart = x;
                }

                // end-of-run if we hit a light cell or end of row
                bool isEnd = (x == n - 1);
                if (!dark_ || isEnd)
                {
                    if (runStart >= 0)
                    {
                        // For example, a row 0 1 1 0 1 gives a run from x=1 of length 2, which
                        // closes at the light cell x=3. It also gives a run at x=4 of length 1,
                        // which closes because the row ends on a dark cell.
                        int end = (dark_ && isEnd) ? x : x - 1;     // inclusive end
                        int runLen = end - runStart + 1;

                        double xPos = quiet + runStart;       // UNIT coords in viewBox
                        double yPos = quiet + y;

                        if(hasRadius)
                        {
                            sb.Append($"<rect x='{xPos}' y='{yPos}' width='{runLen}' height='1' fill='{dark}' rx='{r}' ry='{r}'/>");
                        }
                        else
                        {
                            sb.Append($"<rect x='{xPos}' y='{yPos}' width='{runLen}' height='1' fill='{dark}'/>");
                        }

                        // Resetting lets the next dark cell start a new run.
                        runStart = -1;
                    }
                }
            }
        }

        sb.Append("</svg>");

        var svg = sb.ToString();

        return svg;
    }
}
