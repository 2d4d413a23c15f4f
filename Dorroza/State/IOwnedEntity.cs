using System;

namespace Dorroza.State;

/// <summary>
/// Represents an entity.
/// </summary>
public interface IOwnedEntity
{
    /// <summary>
    /// Id of the entity.
    /// </summary>
    Guid Id { get; }

    /// <summary>
    /// Device that owns the entity.
    /// </summary>
    int OwningDevice { get; }
}
