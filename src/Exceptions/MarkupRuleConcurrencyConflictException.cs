namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// The rule was changed by someone else after the caller loaded it. Reload the rule and
/// re-apply the change.
/// </summary>
public sealed class MarkupRuleConcurrencyConflictException : PricingException
{
  /// <summary>
  /// The id is kept in RuleID so a caller can reload the rule without parsing the message.
  /// </summary>
  public MarkupRuleConcurrencyConflictException(Guid ruleID)
    : base($"Markup rule '{ruleID}' was changed by someone else after it was loaded. " +
           $"Reload the rule and re-apply your changes.")
  {
    RuleID = ruleID;
  }

  public Guid RuleID { get; }
}
