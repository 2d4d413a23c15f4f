/*
 * Declares the _Imports class in the Make namespace with a single empty Execute method. The using
 * directives above it apply only to this file.
 */
using Dorroza.Shell.Components;
using Dorroza.Shell.Extensions;
using Dorroza.Shell.Layout;
using Dorroza.Shell.Services;
using Dorroza.Shell.Stations.Make.Monitors;
using Dorroza.Shell.Stations.Make.Services;
using Dorroza.State;
using Dorroza.State.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MudBlazor;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Dorroza.Shell.Stations.Make;

public class _Imports
{
    /// <summary>
    /// Its body is empty, so calling it has no effect.
    /// </summary>
    protected void Execute() {}
}
