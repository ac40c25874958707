namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// No markup rule exists with the requested id. Distinct from
/// <see cref="MarkupRuleConcurrencyConflictException"/> (the rule exists, but was changed by
/// someone else) and <see cref="MarkupRuleViolationException"/> (the resulting configuration
/// would be invalid).
/// </summary>
public sealed class MarkupRuleNotFoundException : PricingException
{
  /// <summary>
  /// RuleID carries the missing id for callers that need it without parsing the message text.
  /// </summary>
  public MarkupRuleNotFoundException(Guid ruleID)
    : base($"No markup rule was found with id '{ruleID}'.") =>
    RuleID = ruleID;

  public Guid RuleID { get; }
}
