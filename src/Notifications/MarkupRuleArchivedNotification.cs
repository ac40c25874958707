namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>MarkupRule</c> is archived (deactivated).
/// </summary>
public sealed class MarkupRuleArchivedNotification : MarkupRuleNotification;
