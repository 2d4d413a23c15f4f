namespace Dorroza.State.Commands;

using System;

internal static class CommandNameHelper
{
    /// <summary>
    /// Strips the namespace and suffix, so Dorroza.State.Commands.OrderCancelCommand gives
    /// OrderCancel. Any other type name throws.
    /// </summary>
    internal static string GetName(Type type)
    {
        const string prefix = "Dorroza.State.Commands.";
        const string suffix = "Command";
        var fullName = type.FullName!;
        if (!fullName.StartsWith(prefix) || !fullName.EndsWith(suffix))
        {
            throw new InvalidOperationException();
        }

        return fullName.Substring(prefix.Length, fullName.Length - prefix.Length - suffix.Length);
    }
}
