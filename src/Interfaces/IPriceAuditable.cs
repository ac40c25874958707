namespace LANBEREX.PricingContext.Core.Interfaces;

/// <summary>
/// The audit fields every stored pricing entity carries: who created and last updated it, and when.
/// </summary>
public interface IPriceAuditable
{
    /// <summary>When the entity was created.</summary>
    DateTime DateCreated { get; set; }

    /// <summary>Who created the entity.</summary>
    string CreatedBy { get; set; }

    /// <summary>When the entity was last updated.</summary>
    DateTime DateUpdated { get; set; }

    /// <summary>Who last updated the entity, or <c>null</c>.</summary>
    string? UpdatedBy { get; set; }
}
