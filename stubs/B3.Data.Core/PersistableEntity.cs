// Stands in for the B3.Data.Core package's PersistableEntity: only what src/ calls.
namespace B3.Data.Core;

/// <summary>
/// Base of a stored entity: its key and the display name derived by each entity.
/// </summary>
public abstract class PersistableEntity
{
    /// <summary>The entity's key.</summary>
    public abstract Guid _id { get; set; }

    /// <summary>How the entity builds its <see cref="FriendlyID"/>.</summary>
    protected abstract Func<string> FriendlyIDFunc { get; }

    /// <summary>Display name of the entity, read through <see cref="FriendlyIDFunc"/>.</summary>
    public string FriendlyID => FriendlyIDFunc();
}
