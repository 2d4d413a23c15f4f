/*
 * Prepares template text for XDocument by rewriting attributes written without a value, such as
 * Full in "<Cut Full/>", to Full="true". It then parses the result with whitespace kept. The
 * rewrite is one character-by-character scan with flags for being inside a tag, its name, an
 * attribute name or a quoted value. Each insert goes at a source index shifted by the length of
 * all earlier inserts. XML syntax errors reach callers as ParserException, like the other template
 * errors.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Dorroza.Printing.Templates.Parsing
{
    internal class XmlProcessor : IXmlProcessor
    {
        public XDocument ProcessXml(string xml)
        {
            // The rewrite has to come first, because a valueless attribute makes XDocument.Parse
            // throw.
            xml = ExpandValuelessBooleanAttributes(xml);

            try
            {
                // PreserveWhitespace keeps blanks in element text, so content read through
                // element.Value keeps its leading and trailing spaces.
                return XDocument.Parse(xml, LoadOptions.PreserveWhitespace);
            }
            catch (System.Xml.XmlException ex)
            {
                throw new ParserException("Invalid XML.", ex);
            }
        }

        private static string ExpandValuelessBooleanAttributes(string source)
        {
            StringBuilder builder = new(source.Length);

            bool inTag = false;
            bool inTagNamePotentialStart = false;
            bool inTagNameEnd = false;
            bool inTagAttributes = false;
            bool inTagAttributeUnnamedStart = false;
            bool inTagAttributeStart = false;
            // Source index where ="true" goes for the current attribute. It is set at the space,
            // "/" or ">" that ends a valueless name.
            int tagAttributeEnd = -1;
            bool tagAttributeHasValue = false;
            bool inTagAttributeValue = false;
            bool inTagAttributeQuoted = false;

            // Counts the characters inserted so far, 7 per ="true", and turns a source index into
            // a builder index. In "<X A B>", the second insert at source index 6 lands at builder
            // index 13.
            int offset = 0;

            for (int index = 0; index < source.Length; index++)
            {
                char character = source[index];
                builder.Append(character);

                if (inTag)
                {
                    // Inside double quotes, everything but the closing quote is copied without
                    // inspection, so "/", ">" or "=" in a value cannot change the state.
                    if (inTagAttributeQuoted)
                    {
                        if (character == '"')
                        {
                            inTagAttributeQuoted = false;
                            inTagAttributeValue = false;
                            inTagAttributeStart = false;
                        }

                        continue;
                    }

                    var addTrue = false;
                    switch (character)
                    {
                        case ' ':
                            // A space after the tag name ends the name. A space after an attribute
                            // name records the end position, but the next character decides
                            // whether "=" follows.
                            if (inTagNamePotentialStart)
                            {
                                inTagNameEnd = true;
                                inTagNamePotentialStart = false;
                            }
                            else if (inTagAttributeUnnamedStart)
                            {
                                inTagAttributeStart = true;
                                inTagAttributeUnnamedStart = false;
                                tagAttributeEnd = index;
                                tagAttributeHasValue = false;
                            }
                            else if (inTagAttributeValue)
                            {
                                inTagAttributeValue = false;
                                inTagAttributeStart = false;
                            }

                            break;
                        case '>': // end tag
                            // At ">", a name still being read, as in "<Cut Full>", gets its value
                            // inserted just before the ">". With a space before ">", the result is
                            // Full ="true", which XML still allows.
                            if (inTagNamePotentialStart)
                            {
                                inTagNamePotentialStart = false;
                            }
                            else if (inTagAttributeUnnamedStart)
                            {
                                addTrue = true;
                                inTagAttributeUnnamedStart = false;
                                tagAttributeEnd = index;
                            }
                            else if (inTagAttributeStart && !tagAttributeHasValue)
                            {
                                addTrue = true;
                                tagAttributeEnd = index;
                            }

                            inTag = false;
                            inTagNameEnd = false;
                            inTagAttributes = false;
                            break;
                        case '/':
                            // A "/" before the tag name ends, as in "</Cut>", stops tracking, so
                            // closing tags are skipped. Later in the tag it marks a self-closing
                            // end and handles a pending valueless name the same way ">" does.
                            if (inTagNameEnd == false)
                            {
                                inTag = false; // abort
                            }
                            else if (inTagAttributeUnnamedStart)
                            {
                                addTrue = true;
                                inTagAttributeUnnamedStart = false;
                                tagAttributeEnd = index;
                            }
                            else if (inTagAttributeStart && !tagAttributeHasValue)
                            {
                                addTrue = true;
                                inTagAttributeStart = false;
                                tagAttributeEnd = index;
                            }

                            break;
                        // A "!" before the tag name ends, as in comments or "<!DOCTYPE", stops
                        // tracking for that tag.
                        case '!':
                            if (inTagNameEnd == false)
                            {
                                inTag = false; // abort
                            }

                            break;
                        case '"':
                            inTagAttributeQuoted = true;
                            inTagAttributeValue = true;
                            break;
                        case '=':
                            // "=" marks the current attribute as having a value, so no ="true" is
                            // added even when spaces sit between the name and "=".
                            if (inTagAttributeUnnamedStart)
                            {
                                inTagAttributeStart = true;
                                inTagAttributeUnnamedStart = false;
                            }

                            inTagAttributeValue = false;
                            tagAttributeHasValue = true;
                            break;
                        default:
                            if (char.IsLetter(character))
                            {
                                if (inTagNameEnd == false)
                                {
                                    if (inTagNamePotentialStart == false)
                                    {
                                        inTagNamePotentialStart = true;
                                    }
                                }
                                else if (inTagAttributes == false)
                                {
                                    inTagAttributes = true;
                                    inTagAttributeUnnamedStart = true;
                                    tagAttributeHasValue = false;
                                }
                                else if (inTagAttributeStart)
                                {
                                    // A letter after a valueless name and a space starts the next
                                    // attribute, so the pending name gets its value at the
                                    // recorded end. "<X A B" becomes "<X A="true" B" before B
                                    // itself is checked.
                                    if (tagAttributeHasValue)
                                    {
                                        inTagAttributeValue = true;
                                    }
                                    else
                                    {
                                        addTrue = true;
                                        inTagAttributeStart = false;
                                        inTagAttributeUnnamedStart = true;
                                    }
                                }
                                else
                                {
                                    // A letter after a finished quoted value starts a new
                                    // attribute name.
                                    inTagAttributeUnnamedStart = true;
                                }
                            }

                            break;
                    }

                    if (addTrue)
                    {
                        builder.Insert(tagAttributeEnd + offset, "=\"true\"");
                        offset += 7;
                    }
                }
                else
                {
                    // Outside a tag only "<" matters, so element text is copied unchanged.
                    if (character == '<')
                    {
                        inTag = true;
                    }
                }
            }

            return builder.ToString();
        }
    }
}
