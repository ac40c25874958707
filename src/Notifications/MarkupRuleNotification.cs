using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Notifications;

/// <summary>
/// Base for the typed markup-rule administration notifications — the derived types (<see
/// cref="MarkupRuleSavedNotification"/>, <see cref="MarkupRuleArchivedNotification"/>) are identical in shape (rule fields,
/// <see cref="RuleType"/> as a string) and share the factory here. They still serialize under distinct
/// <see cref="PricingNotification.NotificationType"/> keys via the class name.
/// </summary>
public abstract class MarkupRuleNotification : PricingNotification
{
    /// <summary>Markup rule affected.</summary>
    public Guid RuleID { get; set; }
    /// <summary>Markup rule code (stable human-readable identifier).</summary>
    public string RuleCode { get; set; } = string.Empty;
    /// <summary>Markup rule name.</summary>
    public string RuleName { get; set; } = string.Empty;
    /// <summary>Markup rule type, spelled as a string.</summary>
    public string RuleType { get; set; } = string.Empty;
    /// <summary>Rule value (meaning depends on <see cref="RuleType"/>).</summary>
    public decimal Value { get; set; }
    /// <summary>Whether the rule is in effect.</summary>
    public bool IsActive { get; set; }

    /// <inheritdoc />
    public override IDictionary<string, object> ToDictionary() => new Dictionary<string, object>
    {
        [nameof(RuleID)] = RuleID.ToString(),
        [nameof(RuleCode)] = RuleCode,
        [nameof(RuleName)] = RuleName,
        [nameof(RuleType)] = RuleType,
        [nameof(Value)] = Value,
        [nameof(IsActive)] = IsActive
    };

    /// <summary>
    /// Builds a new typed notification with the <see cref="PricingNotification"/> base fields set and the rule's identity /
    /// type / value / active flag copied from <paramref name="rule"/>. The derived notification's
    /// <see cref="PricingNotification.NotificationType"/> still resolves from its class name.
    /// </summary>
    public static TNotification From<TNotification>(MarkupRule rule, DateTime occurredUtc)
        where TNotification : MarkupRuleNotification, new()
    {
        // The rule's values are copied at the time of the call, so later edits to the rule do not
        // change this notification. RuleID comes from _id and RuleCode carries the human-readable
        // form. ApplicableProductsJSON, the audit names and the dates are not copied. Value stays
        // a raw percent whose meaning depends on RuleType: 40 is a 40% markup or a 40% target
        // margin. A null rule throws here.
        return new TNotification
        {
            RuleID = rule._id,
            RuleCode = rule.RuleCode,
            RuleName = rule.RuleName,
            RuleType = rule.RuleType,
            Value = rule.Value,
            IsActive = rule.IsActive,
            OccurredUtc = occurredUtc,
            SchemaVersion = CurrentSchemaVersion
        };
    }
}
