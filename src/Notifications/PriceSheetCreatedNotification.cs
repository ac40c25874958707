namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>PriceSheet</c> row is created. The wire shape is the shared <see cref="PriceSheetNotification"/>
/// shape; the class identifies its transition through <see cref="PricingNotification.NotificationType"/> (derived from
/// the class name).
/// </summary>
public sealed class PriceSheetCreatedNotification : PriceSheetNotification;
