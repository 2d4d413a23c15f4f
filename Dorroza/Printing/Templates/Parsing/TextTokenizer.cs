/*
 * Splits template text into literal and replaceable tokens in one pass. Text inside single curly
 * braces becomes a replaceable token holding the name, everything else becomes literal tokens, and
 * doubled braces stand for literal braces. Flags record that a "{" or "}" was just seen, because a
 * brace's meaning is known only once the next character arrives. For example, "Hi {Name}!" yields
 * "Hi ", the replaceable Name and "!".
 */
using Dorroza.Printing.Templates.Elements;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class TextTokenizer : ITextTokenizer
    {
        public List<TextToken> Tokenize(string text)
        {
            List<TextToken> tokens = [];

            bool lookingForVariableStart = false;
            bool lookingForVariableEnd = false;
            bool lookingForComment = false;
            string variableText = string.Empty;
            string literalText = string.Empty;

            for (int index = 0; index < text.Length; index++)
            {
                var character = text[index];

                if (character == '{')
                {
                    // A "}" followed directly by "{", as in "{A}{B}", ends the previous name here.
                    // No ordinary character came between them to close it.
                    if (lookingForVariableEnd)
                    {
                        // close previous variable
                        lookingForVariableEnd = lookingForComment = false;
                        tokens.Add(new TextToken(Value: variableText, IsReplaceable: true));
                    }

                    // So "{{" adds one "{" to the literal text and starts no name.
                    if (lookingForVariableStart)
                    {
                        // need two curly braces to escape
                        lookingForVariableStart = false;
                        literalText += character;
                    }
                    else if (!lookingForComment)
                    {
                        // possible variable start
                        lookingForVariableStart = true;
                        variableText = string.Empty;
                    }

                    continue;
                }
                else if (character == '}')
                {
                    if (lookingForVariableEnd)
                    {
                        // need two curly braces to escape
                        lookingForVariableEnd = false;
                        literalText += character;
                    }
                    else
                    {
                        // possible variable end
                        lookingForVariableEnd = true;
                    }

                    continue;
                }

                // need to handle previous "}"
                if (lookingForVariableEnd)
                {
                    lookingForVariableEnd = lookingForComment = false;
                    tokens.Add(new TextToken(Value: variableText, IsReplaceable: true));
                }

                // While a name is open, every ordinary character goes into it, spaces included.
                if (lookingForComment)
                {
                    variableText += character;
                }
                else if (lookingForVariableStart)
                {
                    // The first ordinary character after a single "{" starts the name. Any pending
                    // literal text is emitted first, so tokens keep their order in the text.
                    lookingForComment = true;
                    variableText += character;

                    lookingForVariableStart = false;

                    if (literalText.Length > 0)
                    {
                        tokens.Add(new TextToken(Value: literalText, IsReplaceable: false));
                        literalText = string.Empty;
                    }
                }
                else
                {
                    literalText += character;
                }
            }

            if (literalText.Length > 0)
            {
                tokens.Add(new TextToken(Value: literalText, IsReplaceable: false));
            }

            // A name whose "}" is the last character has not been emitted yet, so "{Name}" at the
            // very end still yields its token.
            if (lookingForVariableEnd)
            {
                tokens.Add(new TextToken(Value: variableText, IsReplaceable: true));
            }

            return tokens;
        }
    }
}
