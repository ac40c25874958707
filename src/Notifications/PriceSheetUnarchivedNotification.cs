namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a previously archived <c>PriceSheet</c> is restored (unarchived).
/// </summary>
public sealed class PriceSheetUnarchivedNotification : PriceSheetNotification;
