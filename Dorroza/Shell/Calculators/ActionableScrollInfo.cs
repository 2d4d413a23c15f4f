/*
 * Positional record pairing a set of visible Guid ids with left and right edge flags.
 */
using System;
using System.Collections.Generic;

namespace Dorroza.Shell.Calculators;

internal sealed record ActionableScrollInfo(
    HashSet<Guid> VisibleIds,
    bool IsAtLeft,
    bool IsAtRight);
