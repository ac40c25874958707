using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.RegularExpressions;

using B3.Data.Core;
using B3.Data.Core.Dictionaries;
using B3.Data.Core.DapperContrib;
using LANBEREX.PricingContext.Core.Interfaces;

namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Versioned, named markup adjustment. Each rule names a rule type (the strategy the resolver dispatches to —
/// MarkupPercent, FixedMarginPercent, …) and applies either to every product (<see
/// cref="ApplicableProductsJSON"/> is empty) or to a subset named by the JSON array of product GUIDs.
/// </summary>
public sealed class MarkupRule : PersistableEntity, IPriceAuditable
{
    /// <summary>Dictionary key under which <see cref="RuleType"/> is carried.</summary>
    public const string RuleTypeDictionaryKey = "RuleType[DL(MarkupRuleType)]";

    /// <summary>Stable identifier for this rule.</summary>
    [ExplicitKey]
    [Required]
    public override Guid _id { get; set; }

    /// <summary>The friendly ID of a rule is its <see cref="RuleCode"/>.</summary>
    protected override Func<string> FriendlyIDFunc => () => RuleCode;

    /// <summary>Stable human-readable key for the rule. Distinct from <see cref="RuleType"/> (the strategy the resolver picks) and <see cref="RuleName"/> (the prose label).</summary>
    public string RuleCode { get; set; } = string.Empty;

    /// <summary>Human-readable label for the rule (not unique).</summary>
    public string RuleName { get; set; } = string.Empty;

    /// <summary>The rule type of the strategy the resolver dispatches to (MarkupPercent, FixedMarginPercent, …).</summary>
    public string RuleType { get; set; } = string.Empty;

    /// <summary>Rule value as a percentage (60 = 60%); interpreted per <see cref="RuleType"/> — for a markup this is added on top of cost, for a margin it is the target margin (P = cost ÷ (1 − target ÷ 100)).</summary>
    public decimal Value { get; set; }

    /// <summary>
    /// JSON array of product GUIDs the rule applies to. Empty/whitespace string means "applies to all products" (the
    /// wildcard case); a populated string restricts the rule to its named products. A malformed string decodes as
    /// <see cref="ApplicableProductSet.Malformed"/> rather than as "applies to all".
    /// </summary>
    public string ApplicableProductsJSON { get; set; } = string.Empty;

    /// <summary>When the rule was created.</summary>
    public DateTime DateCreated { get; set; }

    /// <summary>Administrator who created the rule (audit anchor).</summary>
    [StringLength(128)]
    public string CreatedBy { get; set; } = string.Empty;

    /// <summary>When the rule row was last updated.</summary>
    public DateTime DateUpdated { get; set; }

    /// <summary>Administrator who last updated the rule (audit anchor).</summary>
    [StringLength(128)]
    public string? UpdatedBy { get; set; }

    /// <summary>True when the rule is currently in effect (false to archive without delete).</summary>
    public bool IsActive { get; set; } = true;

    /// <summary>
    /// Decodes <see cref="ApplicableProductsJSON"/> into the typed set the product filter consumes, so the wildcard /
    /// named-subset / malformed semantics don't drift between callers.
    /// </summary>
    public ApplicableProductSet ApplicableProducts()
    {
        // A whitespace-only value such as "  " counts as empty, so it means every product, not a
        // malformed row.
        if (string.IsNullOrWhiteSpace(ApplicableProductsJSON))
            return ApplicableProductSet.AllProducts;

        try
        {
            // The JSON literal null deserializes to null without throwing, which is why the null
            // check follows. "[]" parses to an empty list, which ApplicableProductSet treats as
            // applying to all products, the same as an empty string. Duplicate GUIDs in the array
            // are kept as they are.
            var deserialized = JsonSerializer.Deserialize<List<Guid>>(ApplicableProductsJSON);
            return deserialized is null
                ? ApplicableProductSet.Malformed
                : new ApplicableProductSet(deserialized, IsMalformed: false);
        }
        catch (JsonException)
        {
            // Text that is not valid JSON, or JSON that is not an array, lands here. Only
            // JsonException is caught; any other exception propagates to the caller.
            return ApplicableProductSet.Malformed;
        }
    }

    /// <summary>Canonical serializer for <see cref="ApplicableProductsJSON"/>.</summary>
    public static string SerializeApplicableProducts(IEnumerable<Guid> productIDs) =>
        JsonSerializer.Serialize(productIDs);

    /// <summary>
    /// Derives a stable upper-case alphanumeric <see cref="RuleCode"/> from a rule's name. Non-alphanumeric runs collapse
    /// to a single hyphen and the result is trimmed of hyphens; an all-punctuation name falls back to <c>RULE</c>. Two
    /// calls with the same name produce the same code.
    /// </summary>
    public static string ComputeRuleCode(string ruleName)
    {
        // Example: "  Net 30 / retail! " becomes "NET 30 / RETAIL!", then "NET-30-RETAIL-", then
        // "NET-30-RETAIL". Upper-casing first keeps lowercase letters from being replaced. Letters
        // outside A–Z, such as É, turn into hyphens. A null name throws at Trim.
        var normalized = Regex.Replace(ruleName.Trim().ToUpperInvariant(), "[^A-Z0-9]+", "-").Trim('-');
        // Empty, whitespace-only and all-punctuation names such as "!!!" all map to "RULE", so
        // different such names share one code.
        return normalized.Length > 0 ? normalized : "RULE";
    }

    /// <summary>String-keyed dictionary form of the rule.</summary>
    public IDictionary<string, object> ToDictionary()
    {
        // RuleType is written under RuleTypeDictionaryKey, not nameof(RuleType). FromDictionary
        // reads the same key, so changing only one side loses the rule type on a round trip.
        // FriendlyID is written for readers only, since it is derived from RuleCode. UpdatedBy may
        // be stored as null.
        return new Dictionary<string, object>
        {
            { "_id", _id.ToString() },
            { nameof(FriendlyID), FriendlyID },
            { nameof(RuleCode), RuleCode },
            { nameof(RuleName), RuleName },
            { RuleTypeDictionaryKey, RuleType },
            { nameof(Value), Value },
            { nameof(ApplicableProductsJSON), ApplicableProductsJSON },
            { nameof(IsActive), IsActive },
            { nameof(DateCreated), DateCreated },
            { nameof(CreatedBy), CreatedBy },
            { nameof(DateUpdated), DateUpdated },
            { nameof(UpdatedBy), UpdatedBy! }
        };
    }

    /// <summary>Inverse of <see cref="ToDictionary"/> — populates every editable field from a string-keyed dictionary.</summary>
    public static MarkupRule FromDictionary(IDictionary<string, object> dict)
    {
        // Missing keys fall back to defaults: _id becomes Guid.Empty and dates become
        // default(DateTime). IsActive becomes false, although a newly constructed MarkupRule
        // defaults to true, so a dictionary without IsActive loads as archived. Any FriendlyID key
        // is ignored.
        return new MarkupRule
        {
            _id = dict.GetSafeGuidValue("_id", false) ?? Guid.Empty,
            RuleCode = dict.GetSafeStringValue(nameof(RuleCode)) ?? string.Empty,
            RuleName = dict.GetSafeStringValue(nameof(RuleName)) ?? string.Empty,
            RuleType = dict.GetSafeStringValue(RuleTypeDictionaryKey) ?? string.Empty,
            Value = dict.GetSafeDecimalValue(nameof(Value), 4),
            ApplicableProductsJSON = dict.GetSafeStringValue(nameof(ApplicableProductsJSON)) ?? string.Empty,
            IsActive = dict.GetSafeBooleanValueNullable(nameof(IsActive), false) ?? false,
            DateCreated = dict.GetSafeDateTimeValue(nameof(DateCreated), false) ?? default,
            CreatedBy = dict.GetSafeStringValue(nameof(CreatedBy)) ?? string.Empty,
            DateUpdated = dict.GetSafeDateTimeValue(nameof(DateUpdated), false) ?? default,
            UpdatedBy = dict.GetSafeStringValue(nameof(UpdatedBy))
        };
    }
}
