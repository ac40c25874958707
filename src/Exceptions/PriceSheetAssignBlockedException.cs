namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// An archived price sheet cannot be assigned to a customer.
/// </summary>
public sealed class PriceSheetAssignBlockedException : PricingException
{
  /// <summary>
  /// PriceSheetID identifies the archived sheet that refused the assignment.
  /// </summary>
  public PriceSheetAssignBlockedException(Guid priceSheetID) : base($"Price sheet '{priceSheetID}' is archived and cannot be assigned to a customer.") =>
    PriceSheetID = priceSheetID;

  public Guid PriceSheetID { get; }
}
