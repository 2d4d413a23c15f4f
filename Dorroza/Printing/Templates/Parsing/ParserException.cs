namespace Dorroza.Printing.Templates.Parsing
{
    /// <summary>
    /// Thrown when a print template body can't be parsed: bad XML, an unknown element, attribute
    /// or value, or an unknown replaceable.
    /// </summary>
    public class ParserException : Exception
    {
        public ParserException(string? message = null, Exception? innerException = null) : base(message, innerException)
        {
        }
    }
}
