namespace Dorroza.Ingestion.Printer.Generation.Resolution;

/// <summary>
/// The values are ordered from worst match to best match.
/// </summary>
public enum LineCompareResult
{
    None = 0,       // too different
    Partial = 1,    // template contains document
    Full = 2,       // document contains template
}
