namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>MarkupRule</c> row is created or updated.
/// </summary>
public sealed class MarkupRuleSavedNotification : MarkupRuleNotification;
