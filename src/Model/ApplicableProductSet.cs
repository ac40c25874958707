namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Read shape for a <see cref="MarkupRule.ApplicableProductsJSON"/> read — keeps the empty-array sentinel and the
/// malformed-JSON fallback distinguishable so consumers don't have to re-parse the JSON themselves. The decoder side
/// never throws; consumers that want loud failure can turn <see cref="IsMalformed"/> into an exception themselves.
/// </summary>
/// <param name="ProductIDs">
/// Distinct product IDs the rule applies to. Empty means "applies to all products" only when <see cref="IsMalformed"/>
/// is <c>false</c>; an empty list with <see cref="IsMalformed"/> = <c>true</c> means the field carried unparseable
/// JSON.
/// </param>
/// <param name="IsMalformed">
/// True when the row's <see cref="MarkupRule.ApplicableProductsJSON"/> was not parseable as a JSON array. An
/// empty-or-whitespace string maps to <see cref="AppliesToAllProducts"/> via <see cref="ProductIDs"/> = empty,
/// not malformed.
/// </param>
public readonly record struct ApplicableProductSet(IReadOnlyList<Guid> ProductIDs, bool IsMalformed)
{
    /// <summary>True when the rule applies to every product — empty <see cref="ProductIDs"/> with no decode error.</summary>
    public bool AppliesToAllProducts => !IsMalformed && ProductIDs.Count == 0;

    /// <summary>True when the rule applies to <paramref name="productID"/> — wildcard rules always do, malformed rows never do.</summary>
    public bool Applies(Guid productID) => !IsMalformed && (ProductIDs.Count == 0 || ProductIDs.Contains(productID));

    /// <summary>A reusable wildcard instance — empty list, no decode error.</summary>
    public static readonly ApplicableProductSet AllProducts = new(Array.Empty<Guid>(), IsMalformed: false);

    /// <summary>A reusable malformed instance — empty list, malformed flag set.</summary>
    public static readonly ApplicableProductSet Malformed = new(Array.Empty<Guid>(), IsMalformed: true);
}
