namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Base for the customer-level assignment notifications (e.g. <see cref="CustomerAssignedToPriceSheetNotification"/>):
/// they share the shape (CustomerID + PriceSheetID) and the factory here, and serialize under distinct
/// <see cref="PricingNotification.NotificationType"/> keys via the class name.
/// </summary>
public abstract class CustomerPriceSheetAssignmentNotification : PricingNotification
{
    /// <summary>Customer affected (the assignee).</summary>
    public Guid CustomerID { get; set; }
    /// <summary>Price sheet affected (the assigned price list).</summary>
    public Guid PriceSheetID { get; set; }

    /// <inheritdoc />
    public override IDictionary<string, object> ToDictionary() => new Dictionary<string, object>
    {
        [nameof(CustomerID)] = CustomerID.ToString(),
        [nameof(PriceSheetID)] = PriceSheetID.ToString()
    };

    /// <summary>
    /// Builds a new typed notification with the <see cref="PricingNotification"/> base fields set. The derived
    /// notification's <see cref="PricingNotification.NotificationType"/> still resolves from its class name.
    /// </summary>
    public static TNotification For<TNotification>(
        Guid customerID,
        Guid priceSheetID,
        DateTime occurredUtc)
        where TNotification : CustomerPriceSheetAssignmentNotification, new()
    {
        // The new() constraint lets one factory build every derived assignment type. The factory
        // never reads the clock; OccurredUtc is taken exactly as passed, so the caller chooses the
        // timestamp. SchemaVersion is set here even though the property default already matches,
        // so factory-built notifications always carry CurrentSchemaVersion.
        return new TNotification
        {
            CustomerID = customerID,
            PriceSheetID = priceSheetID,
            OccurredUtc = occurredUtc,
            SchemaVersion = CurrentSchemaVersion
        };
    }
}
