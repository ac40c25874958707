namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// A price sheet named <see cref="Name"/> already exists.
/// </summary>
public sealed class PriceSheetDuplicateNameException : PricingException
{
  /// <summary>
  /// Name keeps the clashing name exactly as it was passed in.
  /// </summary>
  public PriceSheetDuplicateNameException(string name) : base($"A price sheet named '{name}' already exists.") => Name = name;

  public string Name { get; }
}
