using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Base for the typed price-sheet administration notifications — the derived types (<see cref="PriceSheetCreatedNotification"/>,
/// <see cref="PriceSheetUpdatedNotification"/>, <see cref="PriceSheetArchivedNotification"/>,
/// <see cref="PriceSheetUnarchivedNotification"/>) are identical in shape (PriceSheetID + name/description/dates/archived)
/// and share the factory here. They still serialize under distinct <see cref="PricingNotification.NotificationType"/> keys
/// via the class name.
/// </summary>
public abstract class PriceSheetNotification : PricingNotification
{
    /// <summary>Price sheet affected.</summary>
    public Guid PriceSheetID { get; set; }
    /// <summary>Price sheet name.</summary>
    public string Name { get; set; } = string.Empty;
    /// <summary>Price sheet description, or <c>null</c>.</summary>
    public string? Description { get; set; }
    /// <summary>Price sheet effective date.</summary>
    public DateTime EffectiveDate { get; set; }
    /// <summary>Price sheet expiration date, or <c>null</c>.</summary>
    public DateTime? ExpirationDate { get; set; }
    /// <summary>Whether the price sheet is archived.</summary>
    public bool IsArchived { get; set; }

    /// <inheritdoc />
    public override IDictionary<string, object> ToDictionary() => new Dictionary<string, object>
    {
        [nameof(PriceSheetID)] = PriceSheetID.ToString(),
        [nameof(Name)] = Name,
        [nameof(Description)] = Description!,
        [nameof(EffectiveDate)] = EffectiveDate,
        [nameof(ExpirationDate)] = ExpirationDate!,
        [nameof(IsArchived)] = IsArchived
    };

    /// <summary>
    /// Builds a new typed notification with the <see cref="PricingNotification"/> base fields set and the
    /// price-sheet's identity / dates / archived flag copied from <paramref name="sheet"/>. The derived
    /// notification's <see cref="PricingNotification.NotificationType"/> still resolves from its class name.
    /// </summary>
    public static TNotification From<TNotification>(PriceSheet sheet, DateTime occurredUtc)
        where TNotification : PriceSheetNotification, new()
    {
        // Description and ExpirationDate are copied as they stand and may be null. ToDictionary
        // then stores null under those keys, so dictionary consumers must allow null entries.
        // IsArchived is read at call time, so building an Archived or Unarchived notification
        // before the sheet's flag changes would publish the old value. DateTime values keep
        // whatever Kind the sheet carries; nothing here converts them to UTC.
        return new TNotification
        {
            PriceSheetID = sheet._id,
            Name = sheet.Name,
            Description = sheet.Description,
            EffectiveDate = sheet.EffectiveDate,
            ExpirationDate = sheet.ExpirationDate,
            IsArchived = sheet.IsArchived,
            OccurredUtc = occurredUtc,
            SchemaVersion = CurrentSchemaVersion
        };
    }
}
