/*
 * Shared text style settings for Style and every styled element; each is nullable and stays null
 * unless the parsers' TrySetStyle finds its attribute, which also bounds Color, Font, Height and
 * Width.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public abstract class StyleProperties : Element
    {
        public bool? Bold { get; set; }
        public int? Color { get; set; }
        public bool? DoubleStrike { get; set; }
        public int? Font { get; set; }
        public int? Height { get; set; }
        public bool? Reverse { get; set; }
        public bool? Smooth { get; set; }
        public Underline? Underline { get; set; }
        public int? Width { get; set; }
        internal StyleProperties(ElementType type) : base(type) { }
    }
}
