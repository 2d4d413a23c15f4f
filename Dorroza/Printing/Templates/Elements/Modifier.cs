/*
 * Styled container whose children can only be Line elements; Modifiers holds one of these.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Modifier : StyledElement, IParent
    {
        public List<Element> Elements { get; set; } = [];

        IReadOnlyList<Element> IParent.Elements => Elements;
        public Modifier() : base(ElementType.Modifier) { }

        AddElementResult IParent.AddElement(Element element)
        {
            // Anything but a Line returns NotSupported, and the list stays as it was.
            if (element.Type == ElementType.Line)
            {
                Elements.Add(element);
                return AddElementResult.Success;
            }

            return AddElementResult.NotSupported;
        }
    }
}
