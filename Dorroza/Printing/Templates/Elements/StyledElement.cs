/*
 * Style properties plus a Style string set by the Style attribute.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public abstract class StyledElement : StyleProperties
    {
        public string? Style { get; set; }
        internal StyledElement(ElementType type) : base(type) { }
    }
}
