/*
 * Root template element: accepted children go to Elements, Style definitions go to Styles,
 * PaperWidth starts at 80, and WrapSuffix is optional.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Body : StyledElement, IParent
    {
        public List<Element> Elements { get; set; } = [];
        public double PaperWidth { get; set; } = 80;
        public List<Style> Styles { get; set; } = [];
        public Body() : base(ElementType.Body) { }
        public string? WrapSuffix { get; set; }

        IReadOnlyList<Element> IParent.Elements => Elements;

        AddElementResult IParent.AddElement(Element element)
        {
            switch (element.Type)
            {
                case ElementType.Cut:
                case ElementType.Feed:
                case ElementType.Group:
                case ElementType.Image:
                case ElementType.Items:
                case ElementType.Line:
                case ElementType.QRCode:
                    Elements.Add(element);
                    return AddElementResult.Success;

                // Style definitions are kept apart in Styles rather than Elements, so they are not
                // part of the sequence exposed as IParent.Elements.
                case ElementType.Style:
                    Styles.Add((Style)element);
                    return AddElementResult.Success;

                // Any other type, such as Text or a nested Body, is refused.
                default: return AddElementResult.NotSupported;
            }
        }
    }
}
