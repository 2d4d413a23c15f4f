namespace Dorroza.Shell.Utilities;

/// <summary>
/// The options of the browser's scrollIntoView: behavior ("auto", "smooth"), block and inline
/// ("start", "center", "end", "nearest").
/// </summary>
internal class ScrollOptions(string behavior, string block, string inline)
{
    public string Behavior { get; } = behavior;

    public string Block { get; } = block;

    public string Inline { get; } = inline;
}
