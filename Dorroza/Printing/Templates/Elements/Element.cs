/*
 * Abstract base of every template element; its internal constructor fixes Type once per instance.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public abstract class Element
    {
        private readonly ElementType _type;

        internal Element(ElementType type) => _type = type;

        public ElementType Type => _type;
    }
}
