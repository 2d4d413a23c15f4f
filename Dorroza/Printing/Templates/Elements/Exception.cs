/*
 * Exception element; Items keys its lookup table by Label, and ValueLines starts at 1.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Exception : Element
    {
        public int ValueLines { get; set; } = 1;
        public Exception() : base(ElementType.Exception) { }
        public bool HasValue { get; set; }
        public bool IgnoreValue { get; set; }
        public string? Label { get; set; }
        public string? Replaceable { get; set; }
    }
}
