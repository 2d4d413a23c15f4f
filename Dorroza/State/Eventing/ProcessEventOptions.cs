/*
 * Flags enum for event processing. None is zero, so values combine bitwise.
 */
using System;

namespace Dorroza.State.Eventing
{
    [Flags]
    public enum ProcessEventOptions { None = 0, SetSourceInfo = 1 }
}
