namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>PriceSheet</c> row is updated.
/// </summary>
public sealed class PriceSheetUpdatedNotification : PriceSheetNotification;
