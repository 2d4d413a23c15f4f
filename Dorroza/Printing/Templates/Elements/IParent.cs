/*
 * Contract for containers: a read-only child view and a checked add.
 */
namespace Dorroza.Printing.Templates.Elements
{
    internal interface IParent
    {
        IReadOnlyList<Element> Elements { get; }
        AddElementResult AddElement(Element element);
    }
}
