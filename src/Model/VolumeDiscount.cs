using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using B3.Data.Core;
using B3.Data.Core.Dictionaries;
using B3.Data.Core.DapperContrib;
using LANBEREX.PricingContext.Core.Interfaces;

namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// A single volume discount band: a quantity range with its own discount percentage.
/// </summary>
/// <remarks>
/// <para>
/// <c>MinQuantity</c> is the lower bound; a <c>MaxQuantity</c> of `0` means the band is
/// open-ended.
/// </para>
/// <para>
/// This type does not check whether bands overlap; a caller wanting that rule enforces it above
/// this entity.
/// </para>
/// </remarks>
public sealed class VolumeDiscount : PersistableEntity, IPriceAuditable
{
#pragma warning disable CA1062 // ArgumentNullException.ThrowIfNull doesn't satisfy CA1062's analyzer
  /// <inheritdoc />
  [ExplicitKey]
  [Required]
  public override Guid _id { get; set; }
#pragma warning restore CA1062

  /// <summary>
  /// Inclusive lower bound of the quantity range this band covers.
  /// </summary>
  public int MinQuantity { get; set; }

  /// <summary>
  /// Inclusive upper bound of the quantity range this band covers. `0` means open-ended.
  /// </summary>
  public int MaxQuantity { get; set; }

  /// <summary>
  /// Discount percentage applied when a line's quantity falls in this band (e.g. `5` for 5%);
  /// `0` means none.
  /// </summary>
  public decimal DiscountPercent { get; set; }

  /// <summary>
  /// Whether this band currently applies.
  /// </summary>
  public bool IsActive { get; set; } = true;

  /// <inheritdoc />
  public DateTime DateCreated { get; set; }

  /// <inheritdoc />
  [StringLength(128)]
  public string CreatedBy { get; set; } = string.Empty;

  /// <inheritdoc />
  public DateTime DateUpdated { get; set; }

  /// <inheritdoc />
  [StringLength(128)]
  public string? UpdatedBy { get; set; }

  /// <inheritdoc />
  protected override Func<string> FriendlyIDFunc => () =>
                                                    $"{MinQuantity}-{(MaxQuantity <= 0 ? "open" : MaxQuantity.ToString(System.Globalization.CultureInfo.InvariantCulture))}";

  /// <summary>
  /// Whether this band's quantity range contains <paramref name="quantity"/>. A <c>MaxQuantity</c>
  /// of `0` is open-ended, so there is no upper bound to check.
  /// </summary>
  public bool Contains(int quantity) =>
    quantity >= MinQuantity
    && (MaxQuantity <= 0 || quantity <= MaxQuantity);

  /// <inheritdoc />
  public IList<ValidationResult> Validate()
  {
    // All band problems are gathered in one pass; a band can fail several rules at once.
    var errors = new List<ValidationResult>();

    // Zero is allowed as a lower bound; only negative values are rejected.
    if (MinQuantity < 0)
    {
      errors.Add(new ValidationResult("MinQuantity cannot be negative.", [nameof(MinQuantity)]));
    }

    // Any MaxQuantity of 0 or below skips this check. That matches Contains and FriendlyID, which
    // treat such a band as open-ended. Example: Min 10, Max 5 is rejected; Min 10, Max 0 is
    // accepted.
    if (MaxQuantity > 0 && MaxQuantity < MinQuantity)
    {
      errors.Add(new ValidationResult("MaxQuantity must be at least MinQuantity (or 0 for open-ended).",
                                      [nameof(MaxQuantity)]));
    }

    // Both ends are inclusive, so 0 (no discount) and 100 are accepted, while 100.01 or -0.5 are
    // rejected.
    if (DiscountPercent is < 0m or > 100m)
    {
      errors.Add(new ValidationResult("DiscountPercent must be between 0 and 100.", [nameof(DiscountPercent)]));
    }

    // An empty list means the band is valid. Overlap with other bands is not checked here.
    return errors;
  }

  /// <inheritdoc />
  public IDictionary<string, object?> ToDictionary() => new Dictionary<string, object?>
                                                        {
                                                          ["_id"]             = _id.ToString(),
                                                          ["FriendlyID"]      = FriendlyID,
                                                          ["MinQuantity"]     = MinQuantity,
                                                          ["MaxQuantity"]     = MaxQuantity,
                                                          ["DiscountPercent"] = DiscountPercent,
                                                          ["IsActive"]        = IsActive,
                                                          ["DateCreated"]     = DateCreated,
                                                          ["CreatedBy"]       = CreatedBy,
                                                          ["DateUpdated"]     = DateUpdated,
                                                          ["UpdatedBy"]       = UpdatedBy,
                                                        };

  /// <summary>
  /// Rebuilds a <see cref="VolumeDiscount"/> from a dictionary produced by
  /// <see cref="ToDictionary"/>.
  /// </summary>
  public static VolumeDiscount FromDictionary(IDictionary<string, object?> dict) => new()
                                                                                    {
                                                                                      _id              = SafeDictionaryValues.GetSafeGuidValue(dict, nameof(_id)) ?? Guid.Empty,
                                                                                      MinQuantity      = SafeDictionaryValues.GetSafeIntValue(dict, nameof(MinQuantity)),
                                                                                      MaxQuantity      = SafeDictionaryValues.GetSafeIntValue(dict, nameof(MaxQuantity)),
                                                                                      DiscountPercent  = SafeDictionaryValues.GetSafeDecimalValue(dict, nameof(DiscountPercent), 2),
                                                                                      IsActive         = SafeDictionaryValues.GetSafeBooleanValueNullable(dict, nameof(IsActive)) ?? false,
                                                                                      DateCreated      = SafeDictionaryValues.GetSafeDateTimeValue(dict, nameof(DateCreated)) ?? default,
                                                                                      CreatedBy        = SafeDictionaryValues.GetSafeStringValue(dict, nameof(CreatedBy)) ?? string.Empty,
                                                                                      DateUpdated      = SafeDictionaryValues.GetSafeDateTimeValue(dict, nameof(DateUpdated)) ?? default,
                                                                                      UpdatedBy        = SafeDictionaryValues.GetSafeStringValue(dict, nameof(UpdatedBy)),
                                                                                    };
}
