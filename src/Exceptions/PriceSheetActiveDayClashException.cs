using B3.Data.Core;
using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// A customer would be active on two price sheets on the same day. Change one sheet's dates, or
/// unassign the customer from one of them.
/// </summary>
public sealed class PriceSheetActiveDayClashException : PricingException
{
  /// <summary>
  /// PriceSheetID comes from the sheet passed in, and OtherPriceSheetID from the clash. The message
  /// names both sheets and the day as yyyy-MM-dd.
  /// </summary>
  public PriceSheetActiveDayClashException(PriceSheet sheet, PriceSheetActiveDayClash clash)
    : base($"Customer '{clash.CustomerID}' would be active on two price sheets on {clash.SharedDay:yyyy-MM-dd}: " +
           $"'{sheet.Name}' and '{clash.OtherSheet.Name}'. Change one sheet's dates, or unassign the customer from " +
           $"one of them, so they are not both active for this customer on that day.") =>
    (CustomerID, PriceSheetID, OtherPriceSheetID, SharedDay) = (clash.CustomerID, sheet._id, clash.OtherSheet._id, clash.SharedDay);

  public Guid CustomerID { get; }
  public Guid PriceSheetID { get; }
  public Guid OtherPriceSheetID { get; }
  public DateTime SharedDay { get; }
}
