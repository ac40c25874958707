using System.ComponentModel.DataAnnotations;
using B3.Data.Core;
using B3.Data.Core.Dictionaries;
using B3.Data.Core.DapperContrib;

namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// Watermark row recording when a price-change sweep last ran. Two well-known IDs let the price-sheet sweep and the
/// rules sweep each track their own watermark without colliding.
/// </summary>
public sealed class PriceChangeSweepWatermark : PersistableEntity
{
    /// <summary>Well-known ID for the price-sheet sweep watermark (the default row).</summary>
    public static readonly Guid SingletonID = Guid.Parse("7f3d9c21-4b5e-4a67-9f2c-1d8e6a0b5347");

    /// <summary>Well-known ID for the rules sweep watermark.</summary>
    public static readonly Guid RulesWatermarkID = Guid.Parse("b6e2f4a8-3c71-4f95-9d02-7a1e5c8b4d29");

    /// <summary>When the sweep tracked by this row last ran.</summary>
    public DateTime LastSweptUtc { get; set; }

    /// <inheritdoc />
    [ExplicitKey]
    [Required]
    public override Guid _id { get; set; } = SingletonID;

    /// <inheritdoc />
    protected override Func<string> FriendlyIDFunc =>
        () => _id == RulesWatermarkID ? "PriceChangeSweep-Rules" : "PriceChangeSweep-Sheets";

    /// <summary>String-keyed dictionary form of the watermark.</summary>
    public IDictionary<string, object> ToDictionary()
    {
        // FriendlyID is written for readers only, and FromDictionary ignores it because it is
        // derived from _id. Any ID other than RulesWatermarkID reports as PriceChangeSweep-Sheets.
        return new Dictionary<string, object>
        {
            { "_id", _id.ToString() },
            { nameof(FriendlyID), FriendlyID },
            { nameof(LastSweptUtc), LastSweptUtc }
        };
    }

    /// <summary>Inverse of <see cref="ToDictionary"/> — populates every editable field from a string-keyed dictionary.</summary>
    public static PriceChangeSweepWatermark FromDictionary(IDictionary<string, object> dict)
    {
        // A missing _id falls back to SingletonID, so the row loads as the price-sheet watermark.
        // A rules row must carry RulesWatermarkID to keep its identity. A missing LastSweptUtc
        // becomes DateTime.MinValue, which is earlier than any real sweep.
        return new PriceChangeSweepWatermark
        {
            _id = dict.GetSafeGuidValue("_id", false) ?? SingletonID,
            LastSweptUtc = dict.GetSafeDateTimeValue(nameof(LastSweptUtc), false) ?? default
        };
    }
}
