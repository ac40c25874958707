namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// Cannot archive a price sheet while customers are assigned to it.
/// </summary>
public sealed class PriceSheetArchiveBlockedException : PricingException
{
  /// <summary>
  /// The count appears in the message and in AssignedCustomerCount, so a caller can show how many
  /// customers must be unassigned first.
  /// </summary>
  public PriceSheetArchiveBlockedException(Guid priceSheetID, int assignedCustomerCount)
    : base($"Price sheet '{priceSheetID}' cannot be archived while {assignedCustomerCount} customer(s) are still assigned to it.")
  {
    PriceSheetID         = priceSheetID;
    AssignedCustomerCount = assignedCustomerCount;
  }

  public Guid PriceSheetID { get; }

  public int AssignedCustomerCount { get; }
}
