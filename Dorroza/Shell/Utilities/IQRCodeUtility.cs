using System.Collections;

namespace Dorroza.Shell.Utilities;

/// <summary>
/// Draws QR codes as SVG.
/// </summary>
internal interface IQRCodeUtility
{
    string Build(QRCodeUtility.Options opts);
    string BuildFromMatrix(IList moduleMatrix, int sizePx = 256, int quiet = 4, string dark = "#000", string light = "#fff", double cornerRadius = 0);
}
