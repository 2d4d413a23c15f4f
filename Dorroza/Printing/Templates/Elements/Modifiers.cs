/*
 * Holds at most one Modifier along with a Delimiter string that ModifiersParser copies verbatim
 * from the attribute.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Modifiers : Element, IParent
    {
        public List<Modifier> Elements { get; set; } = [];

        IReadOnlyList<Element> IParent.Elements => Elements;

        public string? Delimiter { get; set; }
        public Modifiers() : base(ElementType.Modifiers) { }

        AddElementResult IParent.AddElement(Element element)
        {
            if (element.Type == ElementType.Modifier)
            {
                // Once a Modifier is present, the next one returns Duplicate; for example, the
                // second of two Modifier children is refused.
                if (Elements.OfType<Modifier>().Any())
                    return AddElementResult.Duplicate;

                Elements.Add((Modifier)element);
                return AddElementResult.Success;
            }

            return AddElementResult.NotSupported;
        }
    }
}
