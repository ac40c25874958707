namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Reference lookup for markup rules: which of the given rules explicitly name a product in their product
/// applicability set (see <see cref="MarkupRule.ApplicableProducts"/>). Wildcard rules (no named products) and
/// malformed rules (which decode as an empty list) name no product and so never count.
/// </summary>
public static class MarkupRuleReferences
{
    /// <summary>
    /// The distinct rule codes of <paramref name="currentRules"/> that name <paramref name="productID"/>, sorted
    /// case-insensitively — the exact set (not a count) so a caller can name the referencing rules.
    /// </summary>
    public static IReadOnlyList<string> ReferencingRuleCodes(IEnumerable<MarkupRule> currentRules, Guid productID) =>
        currentRules
            .Where(rule => rule.ApplicableProducts().ProductIDs.Contains(productID))
            .Select(rule => rule.RuleCode)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(code => code, StringComparer.OrdinalIgnoreCase)
            .ToArray();
}
