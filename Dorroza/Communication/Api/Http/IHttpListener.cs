/*
 * Abstracts an HTTP listener: add URI prefixes, start, await incoming request contexts, and stop.
 */
using System;
using System.Threading.Tasks;

namespace Dorroza.Communication.Api.Http
{
    internal interface IHttpListener : IDisposable
    {
        bool IsListening { get; }
        IHttpListenerPrefixCollection Prefixes { get; }
        Task<IHttpListenerContext> GetContextAsync();
        void Start();
        void Stop();
    }
}
