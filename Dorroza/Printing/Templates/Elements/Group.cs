/*
 * Styled container that may be marked Optional and that holds only Feed and Line children, added
 * through IParent.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Group : StyledElement, IParent
    {
        public List<Element> Elements { get; set; } = [];

        IReadOnlyList<Element> IParent.Elements => Elements;

        public bool Optional { get; set; } = false;
        public Group() : base(ElementType.Group) { }
        /// <summary>
        /// Every other type, including Text, QRCode or a nested Group, returns NotSupported and
        /// leaves Elements unchanged.
        /// </summary>
        AddElementResult IParent.AddElement(Element element)
        {
            switch (element.Type)
            {
                case ElementType.Feed:
                case ElementType.Line:
                    Elements.Add(element);
                    return AddElementResult.Success;
                default: return AddElementResult.NotSupported;
            }
        }
    }
}
