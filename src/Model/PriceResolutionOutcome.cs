namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Why a price sheet does or doesn't contribute a price during resolution — or
/// the price it contributes. Each outcome carries enough detail for the trace
/// log to explain itself without a second lookup.
/// </summary>
public abstract record PriceResolutionOutcome;

/// <summary>The sheet priced the request.</summary>
public sealed record Priced(decimal Price, Guid PriceSheetID, DateTime AsOfDate) : PriceResolutionOutcome;

/// <summary>The sheet exists but is outside its effective-expiration window.</summary>
public sealed record SheetInactive : PriceResolutionOutcome;

/// <summary>The sheet is in effect, but doesn't carry this item.</summary>
public sealed record NotOnSheet : PriceResolutionOutcome;

/// <summary>Nothing applied — resolution fell through to the default markup.</summary>
public sealed record NoSheetAssigned : PriceResolutionOutcome;
