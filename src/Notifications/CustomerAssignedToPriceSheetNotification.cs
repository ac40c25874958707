namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when a <c>Customer</c> is assigned to a <c>PriceSheet</c>. Serializes
/// <see cref="CustomerPriceSheetAssignmentNotification.CustomerID"/> +
/// <see cref="CustomerPriceSheetAssignmentNotification.PriceSheetID"/>.
/// </summary>
public sealed class CustomerAssignedToPriceSheetNotification : CustomerPriceSheetAssignmentNotification;
