/*
 * Exercises markup rules from four sides: reading the applicable-products JSON into a product set,
 * finding which rule codes name a product, turning a rule name into a code, and the unit prices of
 * the two strategies. The Rule helper builds a rule from just a code and that JSON.
 */
using LANBEREX.PricingContext.Core.Exceptions;
using LANBEREX.PricingContext.Core.Model;
using LANBEREX.PricingContext.Core.Rules;

namespace LANBEREX.PricingContext.Core.Tests;

public class MarkupRuleTests
{
    private static readonly Guid Product = Guid.NewGuid();

    private static MarkupRule Rule(string code, string json) => new() { RuleCode = code, ApplicableProductsJSON = json };

    [Fact]
    public void ApplicableProducts_tells_wildcard_named_and_malformed_apart()
    {
        ApplicableProductSet named = Rule("A", MarkupRule.SerializeApplicableProducts([Product])).ApplicableProducts();

        Assert.Equal([Product], named.ProductIDs);
        Assert.True(named.Applies(Product));
        Assert.False(named.Applies(Guid.NewGuid()));

        // Empty text, blank text or an empty JSON array all mean the rule applies to every
        // product.
        foreach (string wildcard in new[] { "", "  ", "[]" })
        {
            ApplicableProductSet all = Rule("A", wildcard).ApplicableProducts();
            Assert.True(all.AppliesToAllProducts);
            Assert.True(all.Applies(Product));
        }

        // Text that isn't a JSON array of GUIDs is flagged malformed and matches no product; it is
        // not treated as a wildcard.
        foreach (string malformed in new[] { "not json", "null", "{\"a\":1}", "[\"not-a-guid\"]" })
        {
            ApplicableProductSet broken = Rule("A", malformed).ApplicableProducts();
            Assert.True(broken.IsMalformed);
            Assert.False(broken.AppliesToAllProducts);
            Assert.False(broken.Applies(Product));
        }
    }

    [Fact]
    public void ReferencingRuleCodes_lists_only_rules_naming_the_product_once_sorted()
    {
        string names = MarkupRule.SerializeApplicableProducts([Guid.NewGuid(), Product]);
        MarkupRule[] rules =
        [
            Rule("zeta", names), Rule("Alpha", names), Rule("ALPHA", names), Rule("beta", ""), Rule("gamma", "oops"),
            Rule("delta", MarkupRule.SerializeApplicableProducts([Guid.NewGuid()]))
        ];

        // beta is a wildcard, gamma is malformed and delta names another product, so none of them
        // counts. Alpha and ALPHA collapse into one entry, and the first spelling, Alpha, is kept.
        // The result comes back sorted, with Alpha ahead of zeta.
        Assert.Equal(["Alpha", "zeta"], MarkupRuleReferences.ReferencingRuleCodes(rules, Product));
    }

    /// <summary>
    /// Each run of spaces and punctuation becomes one hyphen, the ends are trimmed and the text is
    /// upper-cased. The accented letter is dropped, and a name with nothing left becomes RULE.
    /// </summary>
    [Theory]
    [InlineData("  Net 30 / retail! ", "NET-30-RETAIL")]
    [InlineData("Café", "CAF")]
    [InlineData("!!!", "RULE")]
    [InlineData("", "RULE")]
    public void ComputeRuleCode_collapses_punctuation_and_falls_back_to_RULE(string name, string code) =>
        Assert.Equal(code, MarkupRule.ComputeRuleCode(name));

    private static PriceResolutionRequest Request(decimal cost) => new()
    {
        ProductID = Product, CustomerID = null, Quantity = 1, BaseCost = cost, PricingDate = new DateTime(2026, 1, 1)
    };

    [Fact]
    public void Each_strategy_prices_a_request_by_its_rule_value()
    {
        IMarkupRuleStrategy[] strategies = [new MarkupPercentStrategy(), new FixedMarginPercentStrategy()];
        var rule = new MarkupRule { Value = 40m };

        Assert.Equal(["MarkupPercent", "FixedMarginPercent"], strategies.Select(s => s.RuleType));
        // With a value of 40 and a cost of 60, the markup gives 60 × 1.40 = 84. The fixed margin
        // gives 60 / (1 − 0.40) = 100, so 40 is 40 percent of the price.
        Assert.Equal([84m, 100m], strategies.Select(s => s.ResolveUnitPrice(rule, Request(60m))));
        // A zero margin leaves the price equal to the cost.
        Assert.Equal(60m, strategies[1].ResolveUnitPrice(new MarkupRule { Value = 0m }, Request(60m)));
    }

    /// <summary>
    /// A 100 percent margin would divide by zero, and a negative margin is out of range. Both
    /// throw, and the message names the rule code.
    /// </summary>
    [Theory]
    [InlineData(100)]
    [InlineData(-0.01)]
    public void An_impossible_target_margin_is_refused(double target)
    {
        IMarkupRuleStrategy strategy = new FixedMarginPercentStrategy();
        var rule = new MarkupRule { RuleCode = "MARGIN", Value = (decimal)target };

        var error = Assert.Throws<MarkupRuleViolationException>(() => strategy.ResolveUnitPrice(rule, Request(60m)));

        Assert.Contains("MARGIN", error.Message);
    }
}
