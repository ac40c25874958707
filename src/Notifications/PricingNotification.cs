namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Contract for a typed, named pricing domain event. Concrete types live under this namespace. The class name (minus
/// the "Notification" suffix) doubles as the value of <see cref="NotificationType"/>, so consumers can route by either
/// the type or that name.
/// </summary>
public abstract class PricingNotification
{
    /// <summary>Pricing schema version — bump when the wire shape changes meaningfully.</summary>
    public const int CurrentSchemaVersion = 1;

    /// <summary>Source context name every typed pricing notification declares.</summary>
    public const string SourceContext = "Pricing";

    /// <summary>
    /// Replace removes every occurrence of this text from the type name, not only a trailing one.
    /// MarkupRuleSavedNotification yields "MarkupRuleSaved". Renaming a notification class
    /// therefore changes its NotificationType key for consumers that route by that string.
    /// </summary>
    private const string NotificationTypeSuffix = "Notification";

    /// <summary>When the notification was published.</summary>
    public DateTime OccurredUtc { get; set; }

    /// <summary>Schema version of the published payload — defaults to <see cref="CurrentSchemaVersion"/>.</summary>
    public int SchemaVersion { get; set; } = CurrentSchemaVersion;

    /// <summary>
    /// Concrete-type name (sans "Notification" suffix) — derived from the class name so subclasses don't have to
    /// restate it (and can't drift from it).
    /// </summary>
    public string NotificationType => GetType().Name.Replace(NotificationTypeSuffix, string.Empty);

    /// <summary>String-keyed dictionary form of the notification.</summary>
    public abstract IDictionary<string, object> ToDictionary();
}
