/*
 * Covers three small helpers. The formula text simplifier lowers Math calls, the actor check
 * treats blank or fallback names as unresolved, and the fixed unit price precision is held to its
 * allowed range.
 */
using LANBEREX.PricingContext.Core.Authorization;
using LANBEREX.PricingContext.Core.Configuration;
using LANBEREX.PricingContext.Core.Contracts;
using LANBEREX.PricingContext.Core.Formulas;

namespace LANBEREX.PricingContext.Core.Tests;

public class SmallPartsTests
{
    /// <summary>
    /// Math calls become lower-case names. The outer round is stripped only when a single round
    /// wraps the whole formula, so a round followed by "+ 1", or two rounds added together, are
    /// kept.
    /// </summary>
    [Theory]
    [InlineData("Math.Round(a * Math.Max(b, 1.2), 2)", false, "round(a * max(b, 1.2), 2)")]
    [InlineData("Math.Round(a * Math.Max(b, 1.2), 2)", true, "a * max(b, 1.2)")]
    [InlineData("Math.Round(a, 2) + 1", true, "round(a, 2) + 1")]
    [InlineData("Math.Round(a, 2) + Math.Round(b, 2)", true, "round(a, 2) + round(b, 2)")]
    [InlineData("", true, "")]
    public void SimplifyMathFormulaText_lowers_Math_calls_and_strips_only_a_whole_round(string formula, bool removeOuterRound,
                                                                                         string expected) =>
        Assert.Equal(expected, MathFormulaFunctions.SimplifyMathFormulaText(formula, removeOuterRound));

    /// <summary>
    /// Null, blank text or the Unresolved fallback value all count as unresolved.
    /// </summary>
    [Theory]
    [InlineData(null, true)]
    [InlineData("  ", true)]
    [InlineData(ActorResolution.Unresolved, true)]
    [InlineData("ann", false)]
    public void IsUnresolved_refuses_blank_and_fallback_names(string? actor, bool unresolved) =>
        Assert.Equal(unresolved, ActorResolution.IsUnresolved(actor));

    [Fact]
    public void Unit_price_precision_keeps_to_the_supported_range()
    {
        IUnitPricePrecision fewest = new FixedUnitPricePrecision(PricingSettings.MinimumUnitPricePrecision);
        IUnitPricePrecision most = new FixedUnitPricePrecision(PricingSettings.MaximumUnitPricePrecision);

        // The settings allow 0 to 6 places, so -1 and 7 throw.
        Assert.Equal((0, 6), (fewest.DecimalPlaces, most.DecimalPlaces));
        Assert.Throws<ArgumentOutOfRangeException>(() => new FixedUnitPricePrecision(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => new FixedUnitPricePrecision(7));
    }
}
