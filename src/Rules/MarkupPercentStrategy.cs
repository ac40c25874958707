using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Rules;

/// <summary>
/// The "MarkupPercent" rule strategy: cost plus a percentage on top (<c>BaseCost × (1 + Value / 100)</c>).
/// </summary>
public sealed class MarkupPercentStrategy : IMarkupRuleStrategy
{
    /// <inheritdoc />
    public string RuleType => "MarkupPercent";

    /// <inheritdoc />
    public decimal ResolveUnitPrice(MarkupRule ruleVersion, PriceResolutionRequest request) =>
        request.BaseCost * (1m + (ruleVersion.Value / 100m));
}
