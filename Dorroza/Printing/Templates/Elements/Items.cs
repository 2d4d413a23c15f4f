/*
 * Holds at most one Item plus an exceptions table keyed by label, with a Consolidate flag set by
 * ItemsParser.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Items : Element, IParent
    {
        public List<Item> Elements { get; set; } = [];
        public bool Consolidate { get; set; } = false;
        public Dictionary<string, Exception> Exceptions = [];
        public Items() : base(ElementType.Items) { }

        IReadOnlyList<Element> IParent.Elements => Elements;

        AddElementResult IParent.AddElement(Element element)
        {
            switch (element.Type)
            {
                case ElementType.Exceptions:
                    // Each Exceptions child replaces the whole table; ToDictionary throws if two
                    // exceptions share a label or a label is null.
                    Exceptions = ((Exceptions)element).Elements.ToDictionary(e => e.Label!);
                    return AddElementResult.Success;

                case ElementType.Item:
                    // A second Item returns Duplicate, so this path never adds more than one entry
                    // to Elements.
                    if (Elements.OfType<Item>().Any())
                        return AddElementResult.Duplicate;

                    Elements.Add((Item)element);
                    return AddElementResult.Success;

                default:
                    return AddElementResult.NotSupported;
            }
        }
    }
}
