/*
 * Fills placeholders by plain text substitution: each dictionary entry replaces every "{Key}" with
 * its value, and placeholders without an entry stay unchanged.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.Messaging;

internal class TextMessageBuilder : ITextMessageBuilder
{
    public string Build(string message, IDictionary<string, string> replaceables)
    {
        string copy = message;

        foreach (var r in replaceables)
        {
            copy = copy.Replace("{" + r.Key + "}", r.Value);
        }

        return copy;
    }
}
