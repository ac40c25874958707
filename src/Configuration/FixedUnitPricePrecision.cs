using LANBEREX.PricingContext.Core.Contracts;

namespace LANBEREX.PricingContext.Core.Configuration;

/// <summary>
/// A fixed, per-instance decimal-place count for unit-price rounding — see
/// <c>IUnitPricePrecision</c>. An explicit per-instance configuration value,
/// not global mutable state.
/// </summary>
public sealed class FixedUnitPricePrecision(int decimalPlaces) : IUnitPricePrecision
{
  /// <inheritdoc />
  public int DecimalPlaces { get; } = decimalPlaces is >= PricingSettings.MinimumUnitPricePrecision
                                                             and <= PricingSettings.MaximumUnitPricePrecision
                                                        ? decimalPlaces
                                                        : throw new ArgumentOutOfRangeException(nameof(decimalPlaces),
                                                          decimalPlaces,
                                                          $"A unit price keeps between {PricingSettings.MinimumUnitPricePrecision} and {PricingSettings.MaximumUnitPricePrecision} decimal places.");
}
