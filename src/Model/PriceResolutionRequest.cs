namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// A request to price one item for one customer. Every field is required — the
/// caller supplies them explicitly from whatever context it has. BaseCost comes
/// from the revenue helpers (the bundle's contributed amount); PricingDate is
/// the date of the transaction being priced, which gates sheet effectivity and
/// the customer assignment window alike. CustomerID is null for a walk-up
/// customer with no standing assignments.
/// </summary>
public sealed class PriceResolutionRequest
{
    public required Guid ProductID { get; set; }

    /// <summary>
    /// Declared required despite being nullable, so every caller has to set it explicitly, even
    /// when setting null for a walk-up customer.
    /// </summary>
    public required Guid? CustomerID { get; set; }

    public required int Quantity { get; set; }

    public required decimal BaseCost { get; set; }

    public required DateTime PricingDate { get; set; }
}
