using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Rules;

/// <summary>
/// One way of turning a markup rule and a request into a unit price. The resolver dispatches to the strategy whose
/// <see cref="RuleType"/> matches <see cref="MarkupRule.RuleType"/>.
/// </summary>
public interface IMarkupRuleStrategy
{
    /// <summary>The rule type this strategy prices (e.g. "MarkupPercent").</summary>
    string RuleType { get; }

    /// <summary>The unit price <paramref name="ruleVersion"/> gives <paramref name="request"/>.</summary>
    decimal ResolveUnitPrice(MarkupRule ruleVersion, PriceResolutionRequest request);
}
