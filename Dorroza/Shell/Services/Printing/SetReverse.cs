/*
 * Print command switching reverse printing on or off, off by default. GetPrinterString ignores the
 * width and returns an empty string, so the command adds no characters.
 */
using System;
using System.Linq;

namespace Dorroza.Shell.Services.Printing
{
    public class SetReverse : PrintJobCommand
    {
        private bool _enabled = false;
        private const string Reverse = "Reverse";
        public bool Enabled { get { return _enabled; } }
        public SetReverse() : this(false) { }
        public SetReverse(bool enabled) : base(PrintJobCommandType.Reverse)
        {
            _enabled = enabled;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }
}
