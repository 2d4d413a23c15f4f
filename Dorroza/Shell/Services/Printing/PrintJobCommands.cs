/*
 * Defines the command objects that make up a print job, and the PrintJob that collects them.
 * Callers add content through PrintJob's Add methods and style setters, which append commands to
 * one ordered list; that list is the only record of the job. Each command carries a
 * PrintJobCommandType tag, read back through GetPrintJobItemType, and consumers switch on the tag
 * before casting to the concrete class. GetPrinterString renders a command as plain text for a
 * given character width. Layout commands pad or cut to that width, while others return an empty
 * string, raw data or an escape string.
 */
using System.Text;
using Dorroza.Plugins.Printing;

namespace Dorroza.Shell.Services.Printing
{
    /// <summary>
    /// Holds barcode content and symbology; its text form is Data unchanged, and the width is
    /// ignored.
    /// </summary>
    public class BarCode : PrintJobCommand
    {
        public string Data { get; set; }
        public BarCode()
            : this(string.Empty, BarcodeSymbology.Undefined)
        {
        }

        public BarcodeSymbology Symbology { get; set; } = BarcodeSymbology.Undefined;

        public BarCode(string data, BarcodeSymbology symbology)
            : base(PrintJobCommandType.BarCode)
        {
            Data = data;
            Symbology = symbology;
        }

        public override string GetPrinterString(int width)
        {
            return this.Data;
        }
    }

    /// <summary>
    /// A single line centred within the given width, stored as TextCommand text.
    /// </summary>
    public class CenteredLine : TextCommand
    {
        public CenteredLine()
            : this(string.Empty)
        {
        }

        public CenteredLine(string line)
            : base(PrintJobCommandType.CenteredLine, line)
        {
        }


        public override string GetPrinterString(int width)
        {
            return GetCenteredLine(this.Text, width);
        }

        /// <summary>
        /// Left padding is half the spare width, rounded up. "Total" (5) at width 40 gets (40 - 5 +
        /// 1) / 2 = 18 spaces, and a 4-character line also gets 37 / 2 = 18. Lines as long as the
        /// width or longer get no padding and are not cut.
        /// </summary>
        private static string GetCenteredLine(string line, int width)
        {
            StringBuilder sb = new StringBuilder();
            // Null or empty text still yields the newline, so the command keeps its place as a
            // blank line.
            if (!string.IsNullOrEmpty(line))
            {
                if (line.Length < width)
                {
                    sb.Append(' ', (width - line.Length + 1) / 2);
                }

                sb.Append(line);
            }
            sb.Append(NewLine);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Keeps the two strings for consumers that read them directly; its text form is empty, with no
    /// newline either.
    /// </summary>
    public class CenterRightLine : PrintJobCommand
    {
        public string Center { get; private set; }
        public string Right { get; private set; }

        public CenterRightLine()
            : this(string.Empty, string.Empty)
        {
        }

        public CenterRightLine(string center, string right)
            : base(PrintJobCommandType.CenterRightLine)
        {
            Center = center;
            Right = right;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }

    }

    /// <summary>
    /// _cutPercent is written as decimal text into a fixed escape sequence. The parameterless
    /// constructor uses 0, while PrintJob.AddCut defaults to 85.
    /// </summary>
    public class Cut : PrintJobCommand
    {
        private byte _cutPercent;

        public Cut()
            : this(0)
        {
        }

        public Cut(byte cutPercent)
            : base(PrintJobCommandType.Cut)
        {
            _cutPercent = cutPercent;
        }

        public override string GetPrinterString(int width)
        {
            return string.Format("\x1b|{0}fP", _cutPercent);
        }

    }

    /// <summary>
    /// Stores the fill character as one-character Text so that it can share TextCommand; the
    /// parameterless form stores the null character.
    /// </summary>
    public class FilledLine : TextCommand
    {
        public FilledLine()
            : this('\0')
        {
        }

        public FilledLine(char character)
            : base(PrintJobCommandType.FilledLine, character.ToString())
        {
        }

        public override string GetPrinterString(int width)
        {
            StringBuilder sb = new StringBuilder();
            // Repeats the character width times: '-' at width 40 gives 40 dashes and then the
            // newline. Width 0 gives only the newline, and a negative width makes
            // StringBuilder.Append throw ArgumentOutOfRangeException.
            sb.Append(this.Text[0], width);
            sb.Append(NewLine);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Carries only an image number and keeps the base GetPrinterString, so its text form is empty;
    /// the printing service passes ImageNumber to the printer on its own.
    /// </summary>
    public class Image : PrintJobCommand
    {
        public byte ImageNumber { get; set; }

        public Image()
            : this(0)
        {
        }

        public Image(byte imageNumber)
            : base(PrintJobCommandType.Image)
        {
            ImageNumber = imageNumber;
        }

    }

    /// <summary>
    /// Its text form is empty, so the justification only takes effect where the command type is
    /// read directly.
    /// </summary>
    public class Justify : PrintJobCommand
    {
        public JustificationType Justification { get; private set; }

        public Justify()
            : this(0)
        {
        }

        public Justify(JustificationType justification)
            : base(PrintJobCommandType.Justify)
        {
            Justification = justification;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Its text form is empty; the two strings are only read by consumers that handle the type
    /// directly.
    /// </summary>
    public class LeftCenterLine : PrintJobCommand
    {
        public string Center { get; private set; }
        public string Left { get; private set; }

        public LeftCenterLine()
            : this(string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Parameters come as left then center, the reverse of the property order above.
        /// </summary>
        public LeftCenterLine(string left, string center)
            : base(PrintJobCommandType.LeftCenterLine)
        {
            Center = center;
            Left = left;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }

    }

    /// <summary>
    /// Its text form is empty; the three parts are read directly by consumers that handle this
    /// type.
    /// </summary>
    public class LeftCenterRightLine : PrintJobCommand
    {
        public string Center { get; private set; }
        public string Left { get; private set; }
        public string Right { get; private set; }

        public LeftCenterRightLine()
            : this(string.Empty, string.Empty, string.Empty)
        {
        }

        public LeftCenterRightLine(string left, string center, string right)
            : base(PrintJobCommandType.LeftCenterRightLine)
        {
            Left = left;
            Center = center;
            Right = right;
        }

        public override string GetPrinterString(int width)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// The text form is Text plus a newline, with the width ignored: no padding and no cutting. A
    /// null Text gives just the newline.
    /// </summary>
    public class LeftLine : TextCommand
    {
        public LeftLine()
            : this(string.Empty)
        {
        }

        public LeftLine(string line)
            : base(PrintJobCommandType.LeftLine, line)
        {
        }

        public override string GetPrinterString(int width)
        {
            return $"{this.Text}{NewLine}";
        }
    }

    /// <summary>
    /// Two pieces of text on one line, Left flush left and Right flush right. Unlike the other
    /// multi-part lines, its setters are public.
    /// </summary>
    public class LeftRightLine : PrintJobCommand
    {
        public string Left { get; set; }
        public string Right { get; set; }
        public LeftRightLine()
            : this(string.Empty, string.Empty)
        {
        }

        public LeftRightLine(string left, string right)
            : base(PrintJobCommandType.LeftAndRightLine)
        {
            Left = left;
            Right = right;
        }

        /// <summary>
        /// Example at width 40: "Coffee" (6) and "3.50" (4) get 30 spaces between them. When the
        /// two parts don't fit, Left is cut to width - right - 1 characters plus one space. With a
        /// 38-character Left and "3.50", that keeps 35 characters. When Right alone is as long as
        /// the width or longer, Left is dropped and Right follows the space, not cut.
        /// </summary>
        public override string GetPrinterString(int width)
        {
            StringBuilder sb = new StringBuilder();
            // Null and empty parts count as zero length, so a missing side leaves the other side
            // alone on the line.
            int leftLength = string.IsNullOrEmpty(Left) ? 0 : Left.Length;
            int rightLength = string.IsNullOrEmpty(Right) ? 0 : Right.Length;

            // The overflow branch also takes sums equal to the width, because one space must
            // separate the parts. For example, 34 + 6 at width 40 cuts Left to 33, and 33 + 1 + 6
            // = 40.
            if (leftLength + rightLength >= width)
            {
                int pos = width - rightLength - 1;
                if (pos > 0)
                {
                    // pos is always below leftLength here, since leftLength >= width -
                    // rightLength. So Substring stays in range, and Left cannot be null on this
                    // path.
                    sb.Append(Left.Substring(0, pos));
                }
                sb.Append(' ');
            }
            else
            {
                if (leftLength > 0)
                {
                    sb.Append(Left);
                }

                // The sum is below the width on this path, so space is at least 1.
                int space = width - leftLength - rightLength;
                if (space > 0)
                {
                    sb.Append(' ', space);
                }
            }

            if (rightLength > 0)
            {
                sb.Append(Right);
            }

            sb.Append(NewLine);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Count is the number of lines to feed. The parameterless constructor leaves it at 0, while
    /// PrintJob.AddNewLine() passes 1.
    /// </summary>
    public class LineFeed : PrintJobCommand
    {
        public LineFeed()
            : base(PrintJobCommandType.LineFeed)
        {
        }

        public LineFeed(int count)
            : base(PrintJobCommandType.LineFeed)
        {
            Count = count;
        }

        public int Count { get; set; }

        public override string GetPrinterString(int width)
        {
            // One newline whatever Count is; Count is only honoured by consumers that handle the
            // type directly.
            return NewLine;
        }


    }

    /// <summary>
    /// PrintJob : describes a print job that is to be sent to a printer
    /// </summary>
    public class PrintJob
    {
        /// <summary>
        /// Maps each PrintJobCommandType name to its value; the static constructor fills it once.
        /// </summary>
        private static readonly Dictionary<string, PrintJobCommandType> _printJobTypeLookup;
        /// <summary>
        /// Commands print in the order they were added, and style commands affect the commands that
        /// follow them.
        /// </summary>
        private List<PrintJobCommand> _commands = new List<PrintJobCommand>();

        /// <summary>
        /// The last bold, double-height and double-width state asked for on this job. All three
        /// start false and are used only to skip repeated setter calls.
        /// </summary>
        private bool _bold;
        private bool _doubleHeight;
        private bool _doubleWidth;
        public int OriginalPrinterId { get; set; }
        public int OriginalTerminalId { get; set; }

        public int PrinterId { get; set; }

        /// <summary>
        /// Replacing the list does not reset the tracked flags above, so they may then disagree
        /// with the commands.
        /// </summary>
        public List<PrintJobCommand> Commands
        {
            get { return _commands; }
            set { _commands = value; }
        }

        static PrintJob()
        {
            _printJobTypeLookup = new Dictionary<string, PrintJobCommandType>();

            Array enumValues = Enum.GetValues(typeof(PrintJobCommandType));
            foreach (PrintJobCommandType jobType in enumValues)
            {
                _printJobTypeLookup.Add(Enum.GetName(typeof(PrintJobCommandType), jobType), jobType);
            }
        }

        public PrintJob()
        {

        }

        public PrintJob(int sourceRegister, int targetPrinterId)
        {
            OriginalPrinterId = PrinterId = targetPrinterId;
            OriginalTerminalId = sourceRegister;
        }
        /// <summary>
        /// Appends the other job's command objects, the same instances, after this job's commands.
        /// The other job's tracked flags are not carried over, so a later Bold set here still
        /// compares against this job's own flag.
        /// </summary>
        public void Merge(PrintJob job)
        {
            _commands.AddRange(job.Commands);
        }

        public void AddBarCode(string data, BarcodeSymbology symbology = BarcodeSymbology.Undefined)
        {
            _commands.Add(new BarCode(data, symbology));
        }

        public void AddCenteredLine(string line)
        {
            _commands.Add(new CenteredLine(line));
        }

        public void AddCenterRightLine(string center, string right)
        {
            _commands.Add(new CenterRightLine(center, right));
        }

        /// <summary>
        /// Causes an entire with of the specified character to be printed.
        /// </summary>
        /// <param name="character">The character to be used to fill the width</param>
        public void AddFilledLine(char character)
        {
            _commands.Add(new FilledLine(character));
        }

        public void AddImage(byte imageNumber)
        {
            _commands.Add(new Image(imageNumber));
        }

        /// <summary>
        /// Adds a line conisting of two aligned pieces of text
        /// </summary>
        /// <param name="left">the left-justified section to be displayed</param>
        /// <param name="right">the right-justified section to be displayed</param>
        public void AddLeftRightLine(string left, string right)
        {
            _commands.Add(new LeftRightLine(left, right));
        }

        public void AddLeftCenterLine(string left, string center)
        {
            _commands.Add(new LeftCenterLine(left, center));
        }

        public void AddLeftCenterRightLine(string left, string center, string right)
        {
            _commands.Add(new LeftCenterRightLine(left, center, right));
        }

        /// <summary>
        /// Adds a line comprised of a single piece of text
        /// </summary>
        /// <param name="line">the text to be printed</param>
        public void AddLine(string line)
        {
            _commands.Add(new LeftLine(line));
        }
        /// <summary>
        /// Adds one line for each piece of text
        /// </summary>
        /// <param name="lines">the texts to be printed</param>
        public void AddLines(IEnumerable<string> lines)
        {
            foreach (var i in lines)
                AddLine(i);
        }

        public void AddNewLine()
        {
            // Stores a feed of one line; the overload below accepts any count and stores it as
            // given.
            AddNewLine(1);
        }

        public void AddNewLine(int count)
        {
            _commands.Add(new LineFeed(count));
        }

        public void AddQRCode(string data)
        {
            _commands.Add(new QRCode(data));
        }

        public void AddRightLine(string line)
        {
            _commands.Add(new RightLine(line));
        }

        public void AddText(string text)
        {
            _commands.Add(new Text(text));
        }

        /// <summary>
        /// Cause the printer to cut the paper.
        /// </summary>
        /// <param name="data">Cut</param>
        public void AddCut(byte data = 85)
        {
            // When no value is given, 85 is passed to Cut as its cut percent.
            _commands.Add(new Cut(data));
        }

        public List<string> GetPrinterStrings(int width)
        {
            // One entry per command in list order, including empty strings from commands with no
            // text form, so indexes line up with Commands.
            List<string> retVal = new List<string>(_commands.Count);

            foreach (PrintJobCommand jobItem in _commands)
            {
                retVal.Add(jobItem.GetPrinterString(width));
            }

            return retVal;
        }


        /// <summary>
        /// Adds a SetBold command only when the value differs from the tracked flag. Setting false
        /// on a fresh job adds nothing, and setting true twice adds one command.
        /// </summary>
        public bool Bold
        {
            get
            {
                return _bold;
            }
            set
            {
                if (value != _bold)
                {
                    _commands.Add(new SetBold(value));
                    _bold = value;
                }
            }
        }

        /// <summary>
        /// Write-only, unlike Bold: each assignment appends a command, even when the value repeats.
        /// The setters down to Separation work the same way.
        /// </summary>
        public bool Bottom
        {
            set
            {
                _commands.Add(new SetBottom(value));
            }
        }

        public byte BottomLineCount
        {
            set
            {
                _commands.Add(new SetBottomLineCount(value));
            }
        }

        public bool Center
        {
            set
            {
                _commands.Add(new SetCenter(value));
            }
        }

        public bool FontB
        {
            set
            {
                _commands.Add(new SetFontB(value));
            }
        }

        public decimal Height
        {
            set
            {
                _commands.Add(new SetHeight(value));
            }
        }

        /// <summary>
        /// Appends a Justify command, so it carries the Justify type tag rather than a Set… one.
        /// </summary>
        public JustificationType Justification
        {
            set
            {
                _commands.Add(new Justify(value));
            }
        }

        public LabelOrientation Orientation
        {
            set
            {
                _commands.Add(new SetOrientation(value));
            }
        }

        public bool Red
        {
            set
            {
                _commands.Add(new SetRed(value));
            }
        }

        public bool Reverse
        {
            set
            {
                _commands.Add(new SetReverse(value));
            }
        }

        public decimal Separation
        {
            set
            {
                _commands.Add(new SetSeparation(value));
            }
        }

        /// <summary>
        /// Follows the same change-only rule as Bold, against its own flag.
        /// </summary>
        public bool DoubleHeight
        {
            get
            {
                return _doubleHeight;
            }
            set
            {
                if (value != _doubleHeight)
                {
                    _commands.Add(new SetDoubleHeight(value));
                    _doubleHeight = value;
                }
            }
        }

        /// <summary>
        /// Follows the same change-only rule as Bold, against its own flag.
        /// </summary>
        public bool DoubleWidth
        {
            get
            {
                return _doubleWidth;
            }
            set
            {
                if (value != _doubleWidth)
                {
                    _commands.Add(new SetDoubleWidth(value));
                    _doubleWidth = value;
                }
            }
        }

        public decimal Width
        {
            set
            {
                _commands.Add(new SetWidth(value));
            }
        }

        public bool Wrap
        {
            set
            {
                _commands.Add(new SetWrap(value));
            }
        }
    }

    /// <summary>
    /// PrintJobCommand : describes one command that is to be sent to the printer
    /// </summary>
    public class PrintJobCommand
    {
        /// <summary>
        /// Line terminator used by the text forms here: a single line feed, not the platform
        /// newline.
        /// </summary>
        protected const string NewLine = "\n";

        #region Members

        private readonly PrintJobCommandType _type;

        #endregion

        #region Constructor/Destructor(s)

        /// <summary>
        /// Protected internal, so commands are built by subclasses or by code in this assembly. The
        /// type tag is fixed for the object's lifetime.
        /// </summary>
        protected internal PrintJobCommand(PrintJobCommandType type)
        {
            _type = type;
        }

        #endregion

        #region Methods
        static PrintJobCommand()
        {
            Array enumValues = Enum.GetValues(typeof(PrintJobCommandType));
            foreach (PrintJobCommandType jobType in enumValues)
            {

            }
        }

        /// <summary>
        /// Uses Encoding.Default, so the bytes depend on the runtime's default encoding.
        /// Base64StringToString decodes with the same encoding, so a round trip keeps any
        /// characters that encoding can represent.
        /// </summary>
        protected static byte[] GetBytes(string s)
        {
            return Encoding.Default.GetBytes(s);
        }

        public virtual string GetPrinterString(int width)
        {
            return string.Empty;
        }

        /// <summary>
        /// Consumers switch on this tag and then cast to the matching class. A subclass that passed
        /// another class's tag would make that cast throw InvalidCastException.
        /// </summary>
        public PrintJobCommandType GetPrintJobItemType()
        {
            return _type;
        }

        /// <summary>
        /// Null or empty input is returned as it is. Other input must be valid base64, or
        /// Convert.FromBase64String throws FormatException.
        /// </summary>
        protected static string Base64StringToString(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return base64;
            }
            else
            {
                byte[] raw = Convert.FromBase64String(base64);
                return Encoding.Default.GetString(raw, 0, raw.Length);
            }
        }

        /// <summary>
        /// Null and empty come back unchanged, as in the decoder above.
        /// </summary>
        protected static string StringToBase64String(string theString)
        {
            if (string.IsNullOrEmpty(theString))
            {
                return theString;
            }
            else
            {
                byte[] raw = GetBytes(theString);
                return Convert.ToBase64String(raw);
            }
        }
        #endregion
    }

    /// <summary>
    /// The text form is Data unchanged, and the width is ignored.
    /// </summary>
    public class QRCode : PrintJobCommand
    {
        public string Data { get; set; }

        public QRCode()
            : this(string.Empty)
        {
        }

        public QRCode(string data)
            : base(PrintJobCommandType.QRCode)
        {
            Data = data;
        }


        public override string GetPrinterString(int width)
        {
            return Data;
        }
    }

    public class RightLine : TextCommand
    {
        public RightLine()
            : this(string.Empty)
        {
        }

        public RightLine(string line)
            : base(PrintJobCommandType.RightLine, line)
        {
        }


        /// <summary>
        /// Example: "12.00" at width 40 gets 35 leading spaces. Text longer than the width gets
        /// no leading spaces and is not cut.
        /// </summary>
        public override string GetPrinterString(int width)
        {
            StringBuilder sb = new StringBuilder();
            // Math.Max keeps the count from going negative, which Append(char, int) would reject.
            sb.Append(' ', Math.Max(0, width - this.Text.Length));
            sb.Append(this.Text);
            sb.Append(NewLine);

            return sb.ToString();
        }

    }
}
