/*
 * Image element with two key code bytes, each 0x20 by default.
 */
namespace Dorroza.Printing.Templates.Elements
{
    public class Image : Element
    {
        public byte KeyCode1 { get; set; } = 0x20;
        public byte KeyCode2 { get; set; } = 0x20;
        public Image() : base(ElementType.Image) { }
    }
}
