namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Raised when the prices a <see cref="Model.PriceSheet"/> resolves to change without a change to the price sheet's
/// own metadata. The payload names the price sheet and the distinct product IDs whose price rows were replaced.
/// </summary>
public sealed class PriceSheetPricesChangedNotification : PricingNotification
{
    /// <summary>The price-sheet whose item set changed. Required.</summary>
    public Guid PriceSheetID { get; set; }

    /// <summary>
    /// Distinct product IDs whose price rows were replaced. Defaults to an empty list so consumers can rely on
    /// non-null iteration.
    /// </summary>
    public IReadOnlyList<Guid> ChangedProductIDs { get; set; } = [];

    /// <summary>Count of distinct changed products.</summary>
    public int ChangedCount => ChangedProductIDs.Count;

    /// <inheritdoc />
    public override IDictionary<string, object> ToDictionary() => new Dictionary<string, object>
    {
        [nameof(PriceSheetID)] = PriceSheetID.ToString(),
        [nameof(ChangedProductIDs)] = string.Join(',', ChangedProductIDs),
        [nameof(ChangedCount)] = ChangedCount
    };

    /// <summary>
    /// Builds a new typed notification with the <see cref="PricingNotification"/> base fields set and the changed-
    /// product list copied from <paramref name="changedProductIDs"/> (distinct'd; nulls coalesced to empty so
    /// consumers can rely on a non-null list). The <paramref name="priceSheetID"/> identifies the price-sheet whose
    /// items were just rewritten.
    /// </summary>
    public static PriceSheetPricesChangedNotification For(
        Guid priceSheetID,
        IEnumerable<Guid> changedProductIDs,
        DateTime occurredUtc)
    {
        // Duplicates collapse, so [A, B, A] yields two IDs and ChangedCount 2. A null sequence
        // gives an empty list and ChangedCount 0 instead of throwing. ToList copies the IDs, so
        // later changes to the caller's collection do not reach the notification. An empty list
        // still produces a notification, and ToDictionary then writes an empty string for
        // ChangedProductIDs.
        return new PriceSheetPricesChangedNotification
        {
            PriceSheetID = priceSheetID,
            ChangedProductIDs = changedProductIDs?.Distinct().ToList() ?? [],
            OccurredUtc = occurredUtc,
            SchemaVersion = CurrentSchemaVersion
        };
    }
}
