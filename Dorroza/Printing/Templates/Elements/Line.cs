/*
 * Styled container for Fill and Text pieces, with Ignore and Optional flags that LineParser reads
 * from attributes.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Line : StyledElement, IParent
    {
        public List<Element> Elements { get; set; } = [];
        public bool Ignore { get; set; } = false;

        IReadOnlyList<Element> IParent.Elements => Elements;

        public bool Optional { get; set; } = false;
        public Line() : base(ElementType.Line) { }

        /// <summary>
        /// Children keep insertion order; Feed, Image or another Line returns NotSupported.
        /// </summary>
        AddElementResult IParent.AddElement(Element element)
        {
            switch (element.Type)
            {
                case ElementType.Fill:
                case ElementType.Text:
                    Elements.Add(element);
                    return AddElementResult.Success;
                default: return AddElementResult.NotSupported;
            }
        }
    }
}
