using Dorroza.State.Commands;
using Dorroza.State.Eventing;
using System.Reflection;
using System.Text.Json;

namespace Dorroza.Communication.Peer.Eventing
{
    /// <summary>
    /// Static class providing functions to convert events to a serializable form for transmission.
    /// </summary>
    internal static class EventConverter
    {
        #region Methods

        /// <summary>
        /// Get an event from the <see cref="EventInfo"/>.
        /// </summary>
        /// <param name="eventInfo">Formalization of converted events.</param>
        /// <returns>Event.</returns>
        internal static IEvent GetEvent(EventInfo eventInfo)
        {
            //determine the type of event to deserialize
            Type eventType = GetAssignableType<IEvent>(eventInfo.EventType);
            // Both names are resolved and checked before anything is deserialized or created. A
            // name that points at any other type therefore fails with TypeLoadException and never
            // gets instantiated.
            Type commandType = GetAssignableType<ICommand>(eventInfo.CommandType);

            //read values for event
            object value = JsonSerializer.Deserialize(eventInfo.CommandData, commandType);

            //create the envelop 
            IEvent evt = (IEvent)Activator.CreateInstance(eventType);
            // Activator needs a public parameterless constructor on the event type and throws
            // without one. The envelope fields are then copied one by one from the transmitted
            // form.
            evt.Command = (ICommand)value;
            evt.Device = eventInfo.Device;
            evt.Sequence = eventInfo.Sequence;
            evt.Created = eventInfo.Time;
            evt.Version = eventInfo.Version;

            //return envelope
            return evt;
        }

        /// <summary>
        /// Packages the <see cref="IEvent"/> into a serializable form.
        /// </summary>
        /// <param name="evt">Event being converted.</param>
        /// <returns><see cref="EventInfo"/>.</returns>
        internal static EventInfo GetEventInfo(IEvent evt)
        {
            //get the command from the event to serialize
            ICommand command = evt.Command;
            // Uses the runtime type rather than ICommand, so the serializer writes the concrete
            // command's properties. Serializing through the interface would emit only interface
            // members.
            Type commandType = command.GetType();

            //get the details for the event
            EventInfo result = new()
            {
                //remainder of values for event
                CommandData = JsonSerializer.Serialize(command, commandType),
                CommandType = GetAbbreviatedQualifiedName(commandType),
                Device = (byte)evt.Device,
                EventType = GetAbbreviatedQualifiedName(evt.GetType()),
                Sequence = evt.Sequence,
                Time = evt.Created,
                Version = evt.Version
            };

            //return the event wrapper
            return result;
        }

        /// <summary>
        /// Formats the type into a type and assembly name to de-serialize with <see cref="Type.GetType(string)"/>.
        /// </summary>
        /// <param name="type">Type to abbreviate.</param>
        /// <returns>Abbreviated name.</returns>
        private static string GetAbbreviatedQualifiedName(Type type)
        {
            // Produces "Namespace.Type, AssemblyName" with no version, culture or key. The
            // receiver then resolves the type against whatever assembly version it has loaded.
            return $"{type.FullName}, {type.Assembly.GetName().Name}";
        }

        /// <summary>
        /// Resolves the named type and ensures it is assignable to <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Type the resolved type must be assignable to.</typeparam>
        /// <param name="typeName">Qualified name of the type.</param>
        /// <returns>Resolved type.</returns>
        private static Type GetAssignableType<T>(string typeName)
        {
            // throwOnError is true, so an unknown type or assembly throws instead of returning
            // null.
            Type type = Type.GetType(typeName, null, null, true);
            if (!typeof(T).IsAssignableFrom(type))
            {
                throw new TypeLoadException($"Type '{typeName}' is not a {typeof(T).Name}.");
            }

            return type;
        }

        #endregion
    }
}
