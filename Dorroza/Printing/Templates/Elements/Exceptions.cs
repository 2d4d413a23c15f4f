/*
 * Container whose children are all Exception elements; Items turns its list into a dictionary
 * keyed by label.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Exceptions : Element, IParent
    {
        public List<Exception> Elements { get; set; } = [];
        public Exceptions() : base(ElementType.Exceptions) { }

        IReadOnlyList<Element> IParent.Elements => Elements;

        AddElementResult IParent.AddElement(Element element)
        {
            // Any other child type is refused without changing the list.
            if (element.Type == ElementType.Exception)
            {
                Elements.Add((Exception)element);
                return AddElementResult.Success;
            }

            return AddElementResult.NotSupported;
        }
    }
}
