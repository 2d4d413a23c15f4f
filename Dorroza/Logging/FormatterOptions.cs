/*
 * Combinable bit flags that switch optional parts of a formatted log line on or off.
 */
using System;

namespace Dorroza.Logging;

[Flags]
internal enum FormatterOptions
{
    None = 0,
    NoNewLines = 1 << 0,
    IncludeCategory = 1 << 1,
    IncludeAllProperties = 1 << 2,
    IncludeThreadId = 1 << 3,
}
