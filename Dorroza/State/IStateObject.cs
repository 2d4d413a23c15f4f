using System;

namespace Dorroza.State;

/// <summary>
/// Represents an entity.
/// </summary>
internal interface IStateObject
{
    /// <summary>
    /// Time item was created.
    /// </summary>
    DateTimeOffset Created { get; }

    /// <summary>
    /// Time the item concluded.
    /// </summary>
    DateTimeOffset? Completed { get; }

    /// <summary>
    /// Id of the entity.
    /// </summary>
    Guid Id { get; }
}
