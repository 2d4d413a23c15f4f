/*
 * Styled text piece with alignment, Ignore and Optional flags, a raw Value and the Tokens that
 * TextParser derives from it.
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Elements
{
    public class Text : StyledElement
    {
        public Alignment Align { get; set; } = Alignment.Left;
        public bool Ignore { get; set; } = false;
        public bool Optional { get; set; } = false;
        public string? Value { get; set; }
        public TextToken[] Tokens { get; set; } = [];
        public Text() : base(ElementType.Text) { }
    }
}
