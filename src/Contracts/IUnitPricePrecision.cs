namespace LANBEREX.PricingContext.Core.Contracts;

/// <summary>
/// How many decimal places a unit price keeps when it is rounded.
/// </summary>
public interface IUnitPricePrecision
{
    /// <summary>Decimal places kept.</summary>
    int DecimalPlaces { get; }
}
