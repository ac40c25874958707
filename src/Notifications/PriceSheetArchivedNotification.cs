namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>PriceSheet</c> is archived.
/// </summary>
public sealed class PriceSheetArchivedNotification : PriceSheetNotification;
