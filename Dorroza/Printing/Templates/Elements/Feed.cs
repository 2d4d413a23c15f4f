/*
 * Feed element with a Count that starts at 1.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Feed : Element
    {
        public int Count { get; set; } = 1;
        public Feed() : base(ElementType.Feed) { }
    }
}
