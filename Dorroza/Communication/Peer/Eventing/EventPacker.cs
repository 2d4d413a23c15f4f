using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Packes events bound for transmission across web request plumbing - <see cref="HttpContent"/>.
    /// </summary>
    internal static class EventPacker
    {
        #region Methods

        /// <summary>
        /// Packages the <see cref="List{T}"/> of <see cref="EventInfo"/> for transmission to the
        /// service.
        /// </summary>
        /// <param name="events">Collection of event information.</param>
        /// <returns><see cref="HttpContent"/>.</returns>
        internal static HttpContent Pack(List<EventInfo> events)
        {
            //serialize the event details to JSON
            string json = JsonSerializer.Serialize(events);
            // Sent as UTF-8 bytes. ByteArrayContent sets no content type by itself, so
            // application/json is set explicitly for the receiver's JSON input handling.
            byte[] bytes = Encoding.UTF8.GetBytes(json);

            //set content type so receiver can handle properly
            ByteArrayContent result = new(bytes)
            {
                Headers = { ContentType = new MediaTypeHeaderValue("application/json") }
            };

            //return the HTTP content
            return result;
        }

        #endregion
    }
}
