namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// No volume discount band exists with the requested id.
/// </summary>
public sealed class VolumeDiscountNotFoundException : PricingException
{
  /// <summary>
  /// VolumeDiscountID holds the requested id that matched no band.
  /// </summary>
  public VolumeDiscountNotFoundException(Guid volumeDiscountID)
    : base($"No volume discount band was found with id '{volumeDiscountID}'.") =>
    VolumeDiscountID = volumeDiscountID;

  public Guid VolumeDiscountID { get; }
}
