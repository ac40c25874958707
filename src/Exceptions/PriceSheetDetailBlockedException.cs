namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// Cannot change a price row whose parent price sheet is archived. This is a blocked price-sheet
/// state, not a missing price row.
/// </summary>
public sealed class PriceSheetDetailBlockedException : PricingException
{
  /// <summary>
  /// This exception is for an archived parent sheet; it does not signal a missing price row.
  /// </summary>
  public PriceSheetDetailBlockedException(Guid priceSheetID) : base($"Price sheet '{priceSheetID}' is archived and cannot accept price writes.") =>
    PriceSheetID = priceSheetID;

  public Guid PriceSheetID { get; }
}
