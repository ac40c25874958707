namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// A proposed change to the rule tree would produce a configuration this implementation refuses
/// outright. Fix the proposed change, do not retry it unchanged.
/// </summary>
public sealed class MarkupRuleViolationException : InvalidOperationException
{
  /// <summary>
  /// This derives from InvalidOperationException, not PricingException, so a catch of
  /// PricingException does not catch it.
  /// </summary>
  public MarkupRuleViolationException(string message) : base(message)
  {
  }
}
