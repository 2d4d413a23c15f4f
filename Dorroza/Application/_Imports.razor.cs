/*
 * Declares a public _Imports class with an empty Execute method.
 */
using Dorroza.Application;
using Dorroza.Components.Device;
using Dorroza.Components;
using Microsoft.AspNetCore.Components;

namespace Dorroza.Application;

public class _Imports
{
    protected void Execute()
    {
    }
}
