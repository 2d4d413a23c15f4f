/*
 * Styled Fill element holding an optional Text string, accepted only inside Line.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Fill : StyledElement
    {
        public string? Text { get; set; }
        public Fill() : base(ElementType.Fill) { }
    }
}
