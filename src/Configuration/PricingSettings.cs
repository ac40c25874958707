namespace LANBEREX.PricingContext.Core.Configuration;

/// <summary>
/// Consumer-supplied precision settings for this pricing core package.
/// </summary>
public sealed class PricingSettings
{
  /// <summary>
  /// Fewest decimal places supported (`0` keeps whole numbers only).
  /// </summary>
  public const int MinimumUnitPricePrecision = 0;

  /// <summary>Most decimal places supported.</summary>
  public const int MaximumUnitPricePrecision = 6;

  /// <summary>
  /// Default decimal places when no explicit precision is configured.
  /// </summary>
  public const int DefaultUnitPricePrecision = 2;

  /// <summary>Decimal places kept when rounding a unit price. Defaults to <see cref="DefaultUnitPricePrecision"/>.</summary>
  public int UnitPricePrecision { get; set; } = DefaultUnitPricePrecision;
}
