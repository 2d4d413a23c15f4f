/*
 * Styled element held by Items; it accepts Feed, Image, Line, Modifiers and QRCode children
 * through IParent, and nothing else.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Item : StyledElement, IParent
    {
        public List<Element> Elements { get; set; } = [];
        
        IReadOnlyList<Element> IParent.Elements => Elements;
        public Item() : base(ElementType.Item) { }

        /// <summary>
        /// Text and Fill are refused here because they must sit inside a Line child; Group and Cut
        /// are refused too.
        /// </summary>
        AddElementResult IParent.AddElement(Element element)
        {
            switch (element.Type)
            {
                case ElementType.Feed:
                case ElementType.Image:
                case ElementType.Line:
                case ElementType.Modifiers:
                case ElementType.QRCode:
                    Elements.Add(element);
                    return AddElementResult.Success;

                default: return AddElementResult.NotSupported;
            }
        }
    }
}
