/*
 * Contract that gives a logger a scope keyed by an identifier and a state value.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Dorroza.Communication.Peer.Logging;

internal interface ILogScopeProvider
{
    IDisposable EnsureScope<TState>( ILogger logger, string identifier, TState data );
}
