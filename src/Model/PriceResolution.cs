namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Diagnostic-readable resolution result: the line unit price, line total, pricing source, applied rule and
/// breakpoint discount, plus the outcome explaining why the values resolved this way.
/// </summary>
public sealed class PriceResolution
{
    /// <summary>The unit price used for the line; null when no price was resolved.</summary>
    public decimal? UnitPrice { get; set; }

    /// <summary>The line total carried back onto the order line; null when no price was resolved.</summary>
    public decimal? LineTotal { get; set; }

    /// <summary>The precision (decimal places) the unit price carries.</summary>
    public int UnitPricePrecision { get; set; }

    /// <summary>The <see cref="PriceSheet"/> the price came from; null when there was none.</summary>
    public Guid? PriceSheetID { get; set; }

    /// <summary>The markup rule applied to the line; null when no rule applied.</summary>
    public Guid? AppliedRuleID { get; set; }

    /// <summary>The rule type of the strategy the resolver dispatched to (e.g. "MarkupPercent").</summary>
    public string AppliedRuleType { get; set; } = string.Empty;

    /// <summary>Breakpoint discount percent applied to the line.</summary>
    public decimal BreakpointDiscountPercent { get; set; }

    /// <summary>Human-readable trace lines describing how the line was resolved.</summary>
    public string[] CalculationTrace { get; set; } = [];

    /// <summary>Why these values resolved this way.</summary>
    public string Outcome { get; set; } = string.Empty;
}
