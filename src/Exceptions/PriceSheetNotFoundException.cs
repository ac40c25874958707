namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// No price sheet exists with the requested id.
/// </summary>
public sealed class PriceSheetNotFoundException : PricingException
{
  /// <summary>
  /// ID holds the requested id that matched no price sheet.
  /// </summary>
  public PriceSheetNotFoundException(Guid id) : base($"No price sheet was found with id '{id}'.") => ID = id;

  /// <summary>
  /// The id of the price sheet that could not be found.
  /// </summary>
  public Guid ID { get; }
}
