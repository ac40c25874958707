using LANBEREX.PricingContext.Core.Exceptions;
using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Rules;

/// <summary>
/// The "FixedMarginPercent" rule strategy. The stored <see cref="MarkupRule.Value"/> is the *target* gross
/// margin as a percent of the sell price (e.g. 40 for a 40% margin), so the resolved price is
/// cost ÷ (1 − target ÷ 100).
/// </summary>
public sealed class FixedMarginPercentStrategy : IMarkupRuleStrategy
{
    /// <inheritdoc />
    public string RuleType => "FixedMarginPercent";

    /// <inheritdoc />
    public decimal ResolveUnitPrice(MarkupRule ruleVersion, PriceResolutionRequest request)
    {
        // A target margin of 100% (or above, or negative) is structurally impossible, so the resolver throws a
        // typed exception instead of dividing by zero.
        if (ruleVersion.Value >= 100m || ruleVersion.Value < 0m)
        {
            // The lower bound is inclusive: 0 passes and returns the cost itself. 99.99 passes and
            // multiplies the cost by 10,000.
            throw new MarkupRuleViolationException(
                $"FixedMarginPercent rule {ruleVersion.FriendlyID} has an out-of-range target margin " +
                $"({ruleVersion.Value}); it must be in [0, 100).");
        }

        // Worked example: a cost of 60 with a target of 40 gives 60 ÷ 0.6 = 100. The 40 of margin
        // is 40% of the 100 sell price, not of the cost.
        return request.BaseCost / (1m - (ruleVersion.Value / 100m));
    }
}
