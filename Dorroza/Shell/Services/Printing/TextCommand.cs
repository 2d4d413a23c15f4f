/*
 * Abstract base for print commands that carry text. The text is set once at construction, is empty
 * by default, and is exposed read-only through Text.
 */
namespace Dorroza.Shell.Services.Printing
{
    public abstract class TextCommand : PrintJobCommand
    {
        private string _text;
        public string Text { get { return _text; } }
        protected internal TextCommand(PrintJobCommandType type) : this(type, string.Empty) { }
        protected internal TextCommand(PrintJobCommandType type, string text) : base(type)
        {
            _text = text;
        }
    }
}
