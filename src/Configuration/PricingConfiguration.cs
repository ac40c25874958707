namespace LANBEREX.PricingContext.Core.Configuration;

/// <summary>
/// Role configuration for the pricing tree, e.g.
/// <c>new PricingConfiguration { ViewRole = "pricingcontextconsole", EditRole = "pricingcontextconsoleadmin" }</c>.
/// A service supplies its own role names; this type does not hard-code them.
/// </summary>
public sealed class PricingConfiguration
{
  /// <summary>Role(s) that grant read access to the pricing tree.</summary>
  public string ViewRole { get; set; } = string.Empty;

  /// <summary>
  /// Role(s) that grant read/write access to the pricing tree.
  /// </summary>
  public string EditRole { get; set; } = string.Empty;
}
