/*
 * Holds one product's price on one price sheet, and its audit fields. The friendly id joins the
 * sheet and product ids. The Unpriced factory makes a row with a null price. Validate first checks
 * each property's own validation attributes by reflection, then adds the empty-id checks the
 * attributes cannot make. ToDictionary and FromDictionary turn a row into a keyed dictionary and
 * back, with missing ids read as Guid.Empty and a stored price read at up to the maximum
 * unit-price precision.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text.Json.Serialization;
using B3.Data.Core;
using B3.Data.Core.Dictionaries;
using B3.Data.Core.DapperContrib;
using LANBEREX.PricingContext.Core.Configuration;
using LANBEREX.PricingContext.Core.Interfaces;

namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// A single price within a sheet: the price of one product on one price sheet.
/// </summary>
/// <remarks>
/// The friendly id of a row is built from <see cref="PriceSheetID"/> and <see cref="ProductID"/>.
/// </remarks>
public sealed class PriceSheetDetail : PersistableEntity, IPriceAuditable
{
  /// <summary>
  /// Creates an <b>unpriced</b> price row: the product is on the sheet, but <see cref="Price"/> is
  /// `null` until a price is supplied.
  /// </summary>
  public static PriceSheetDetail Unpriced(Guid priceSheetID, Guid productID) => new()
                                                                                {
                                                                                  PriceSheetID = priceSheetID,
                                                                                  ProductID    = productID,
                                                                                  Price        = null,
                                                                                };

#pragma warning disable CA1062 // ArgumentNullException.ThrowIfNull doesn't satisfy CA1062's analyzer
  /// <inheritdoc />
  [ExplicitKey]
  [Required]
  public override Guid _id { get; set; }
#pragma warning restore CA1062

  /// <summary>
  /// The price sheet this price belongs to.
  /// </summary>
  [Required]
  public Guid PriceSheetID { get; set; }

  /// <summary>
  /// The product this price applies to.
  /// </summary>
  [Required]
  public Guid ProductID { get; set; }

  /// <summary>
  /// The listed price for this product on this sheet.
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
  [Required]
  public decimal? Price { get; set; }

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
  protected override Func<string> FriendlyIDFunc => () => $"{PriceSheetID:N}:{ProductID:N}";

  /// <inheritdoc />
  public IList<ValidationResult> Validate()
  {
    // Every problem is gathered in this list rather than stopping at the first, so a caller sees
    // all of them in one pass.
    var errors = new List<ValidationResult>();

    // Only public instance properties declared on this class are read, so members inherited from
    // the base entity are not checked here; the protected FriendlyIDFunc is never picked up
    // either.
    var properties = typeof(PriceSheetDetail).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

    foreach (var property in properties)
    {
      // The attributes gathered here are the ones on the properties, such as Required and
      // StringLength, and they are passed to the validator as an explicit set.
      var validationAttributes = property.GetCustomAttributes(typeof(ValidationAttribute), true)
                                         .Cast<ValidationAttribute>()
                                         .ToArray();

      // Properties with no validation attribute, such as DateCreated and DateUpdated, are skipped.
      if (validationAttributes.Length == 0) continue;

      // Setting MemberName makes each failure name the property it came from.
      var context = new ValidationContext(this) { MemberName = property.Name };
      // TryValidateValue adds each failure to errors instead of throwing; for example, a CreatedBy
      // of 129 characters adds one StringLength result for CreatedBy.
      Validator.TryValidateValue(property.GetValue(this), context, errors, validationAttributes);
    }

    // Required only rejects null, and a Guid is never null, so an empty sheet id passes the
    // attribute check; this explicit test is what catches it.
    if (PriceSheetID == Guid.Empty)
    {
      // The result names PriceSheetID as its member, so a caller can match the message to the
      // field.
      errors.Add(new ValidationResult("PriceSheetID is required.", [nameof(PriceSheetID)]));
    }

    // This works like the sheet-id check; when both ids are empty, two separate results are added.
    if (ProductID == Guid.Empty)
    {
      errors.Add(new ValidationResult("ProductID is required.", [nameof(ProductID)]));
    }

    // An empty list means the row passed every check; callers such as PriceValidationException
    // take the whole list as is.
    return errors;
  }

  /// <inheritdoc />
  public IDictionary<string, object?> ToDictionary() => new Dictionary<string, object?>
                                                        {
                                                          ["_id"]         = _id.ToString(),
                                                          ["FriendlyID"]  = FriendlyID,
                                                          ["PriceSheetID"] = PriceSheetID.ToString(),
                                                          ["ProductID"]    = ProductID.ToString(),
                                                          ["Price"]       = Price,
                                                          ["DateCreated"] = DateCreated,
                                                          ["CreatedBy"]   = CreatedBy,
                                                          ["DateUpdated"] = DateUpdated,
                                                          ["UpdatedBy"]   = UpdatedBy,
                                                        };

  /// <summary>
  /// Rebuilds a <see cref="PriceSheetDetail"/> from a dictionary produced by
  /// <see cref="ToDictionary"/>.
  /// </summary>
  public static PriceSheetDetail FromDictionary(IDictionary<string, object?> dict) => new()
                                                                                      {
                                                                                        _id          = SafeDictionaryValues.GetSafeGuidValue(dict, nameof(_id)) ?? Guid.Empty,
                                                                                        PriceSheetID = SafeDictionaryValues.GetSafeGuidValue(dict, nameof(PriceSheetID)) ?? Guid.Empty,
                                                                                        ProductID    = SafeDictionaryValues.GetSafeGuidValue(dict, nameof(ProductID)) ?? Guid.Empty,
                                                                                        Price        = SafeDictionaryValues.GetSafeDecimalValueNullable(dict, nameof(Price), PricingSettings.MaximumUnitPricePrecision),
                                                                                        DateCreated  = SafeDictionaryValues.GetSafeDateTimeValue(dict, nameof(DateCreated)) ?? default,
                                                                                        CreatedBy    = SafeDictionaryValues.GetSafeStringValue(dict, nameof(CreatedBy)) ?? string.Empty,
                                                                                        DateUpdated  = SafeDictionaryValues.GetSafeDateTimeValue(dict, nameof(DateUpdated)) ?? default,
                                                                                        UpdatedBy    = SafeDictionaryValues.GetSafeStringValue(dict, nameof(UpdatedBy)),
                                                                                      };
}
