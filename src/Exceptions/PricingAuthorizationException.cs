namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// The caller does not hold the role the requested pricing operation requires.
/// </summary>
public sealed class PricingAuthorizationException : PricingException
{
  /// <summary>
  /// The message is passed through unchanged as the text shown to the caller.
  /// </summary>
  public PricingAuthorizationException(string message) : base(message)
  {
  }
}
