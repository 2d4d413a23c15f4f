namespace Dorroza.Printing.Templates.Replaceables
{
    /// <summary>
    /// A placeholder name a template may use inside braces, the kind of value it stands for, and
    /// whether surrounding spaces are trimmed from a value read for it.
    /// </summary>
    public record Replaceable(string Name, ReplaceableType Type, bool Trimmable);
}
