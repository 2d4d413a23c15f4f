/*
 * Named style definition; Body keeps these in Styles, apart from its other children.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Style : StyleProperties
    {
        public string? Name { get; set; }
        public Style() : base(ElementType.Style) { }
    }
}
