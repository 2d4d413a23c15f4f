/*
 * Cut element carrying one Full flag that starts as true.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Cut : Element
    {
        public bool Full { get; set; } = true;
        public Cut() : base(ElementType.Cut) { }
    }
}
