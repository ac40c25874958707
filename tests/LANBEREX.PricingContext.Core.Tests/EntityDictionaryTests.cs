/*
 * Checks that each stored pricing entity comes back from ToDictionary then FromDictionary with
 * every property equal, and that its FriendlyID is built as expected. It also checks how
 * FromDictionary treats missing keys, extra decimal places and unreadable values. A missing key
 * loads as a default, decimals are rounded to each entity's own places, and a bad value either
 * throws a FormatException naming the key or loads as a default.
 */
using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Tests;

public class EntityDictionaryTests
{
    /// <summary>
    /// Fixed UTC stamps let the audit times be compared exactly after the round trip, including
    /// their Kind.
    /// </summary>
    private static readonly DateTime Created = new(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
    private static readonly DateTime Updated = new(2026, 2, 3, 4, 5, 6, DateTimeKind.Utc);

    [Fact]
    public void PriceSheet_round_trips_and_is_named_by_its_name()
    {
        var sheet = new PriceSheet
        {
            _id = Guid.NewGuid(), Name = "Retail", Description = "Shop prices", EffectiveDate = new DateTime(2026, 1, 1),
            ExpirationDate = new DateTime(2026, 12, 31), DateCreated = Created, CreatedBy = "ann", DateUpdated = Updated,
            UpdatedBy = "bob", IsArchived = true, AssignedCustomerIDs = Guid.NewGuid().ToString()
        };

        PriceSheet back = PriceSheet.FromDictionary(sheet.ToDictionary());

        Assert.Equal("Retail", sheet.FriendlyID);
        // Strict equivalence checks every public property of both objects. So Description,
        // UpdatedBy, IsArchived and the raw customer ID text must all come back unchanged.
        Assert.Equivalent(sheet, back, strict: true);
    }

    [Fact]
    public void PriceSheetDetail_round_trips_and_is_named_by_sheet_and_product()
    {
        var detail = PriceSheetDetail.Unpriced(Guid.NewGuid(), Guid.NewGuid());
        detail._id = Guid.NewGuid();
        // Six decimal places survive unchanged, since Price keeps six places, as the rounding test
        // shows.
        detail.Price = 12.345678m;
        detail.DateCreated = Created;
        detail.CreatedBy = "ann";
        detail.DateUpdated = Updated;

        PriceSheetDetail back = PriceSheetDetail.FromDictionary(detail.ToDictionary());

        Assert.Equal($"{detail.PriceSheetID:N}:{detail.ProductID:N}", detail.FriendlyID);
        Assert.Equivalent(detail, back, strict: true);
        // An unpriced detail's null Price must load back as null, not as zero.
        Assert.Null(PriceSheetDetail.FromDictionary(PriceSheetDetail.Unpriced(Guid.NewGuid(), Guid.NewGuid()).ToDictionary()).Price);
    }

    [Fact]
    public void VolumeDiscount_round_trips_and_names_an_open_band()
    {
        var band = new VolumeDiscount
        {
            _id = Guid.NewGuid(), MinQuantity = 10, MaxQuantity = 0, DiscountPercent = 7.5m, IsActive = false,
            DateCreated = Created, CreatedBy = "ann", DateUpdated = Updated, UpdatedBy = "bob"
        };

        VolumeDiscount back = VolumeDiscount.FromDictionary(band.ToDictionary());

        Assert.Equal("10-open", band.FriendlyID);
        Assert.Equal("10-20", new VolumeDiscount { MinQuantity = 10, MaxQuantity = 20 }.FriendlyID);
        Assert.Equivalent(band, back, strict: true);
    }

    [Fact]
    public void MarkupRule_round_trips_its_rule_type_and_is_named_by_its_code()
    {
        var rule = new MarkupRule
        {
            _id = Guid.NewGuid(), RuleCode = "RETAIL-40", RuleName = "Retail 40", RuleType = "MarkupPercent",
            Value = 40.1234m, ApplicableProductsJSON = MarkupRule.SerializeApplicableProducts([Guid.NewGuid()]),
            IsActive = true, DateCreated = Created, CreatedBy = "ann", DateUpdated = Updated, UpdatedBy = null
        };

        IDictionary<string, object> dict = rule.ToDictionary();
        MarkupRule back = MarkupRule.FromDictionary(dict);

        Assert.Equal("RETAIL-40", rule.FriendlyID);
        // The rule type is stored as its plain string under MarkupRule.RuleTypeDictionaryKey.
        Assert.Equal("MarkupPercent", dict[MarkupRule.RuleTypeDictionaryKey]);
        Assert.Equivalent(rule, back, strict: true);
    }

    [Fact]
    public void PriceChangeSweepWatermark_round_trips_and_keeps_its_identity()
    {
        // RulesWatermarkID picks the rules watermark. A watermark built with defaults is the
        // sheets one, as the last assert shows.
        var rules = new PriceChangeSweepWatermark { _id = PriceChangeSweepWatermark.RulesWatermarkID, LastSweptUtc = Updated };

        PriceChangeSweepWatermark back = PriceChangeSweepWatermark.FromDictionary(rules.ToDictionary());

        Assert.Equal("PriceChangeSweep-Rules", back.FriendlyID);
        Assert.Equivalent(rules, back, strict: true);
        Assert.Equal("PriceChangeSweep-Sheets", new PriceChangeSweepWatermark().FriendlyID);
    }

    [Fact]
    public void Missing_keys_load_as_defaults()
    {
        // Values are typed object? so that the same dictionary can feed both PriceSheet and
        // VolumeDiscount.
        var empty = new Dictionary<string, object?>();

        PriceSheet sheet = PriceSheet.FromDictionary(empty);
        MarkupRule rule = MarkupRule.FromDictionary(new Dictionary<string, object>());
        PriceChangeSweepWatermark watermark = PriceChangeSweepWatermark.FromDictionary(new Dictionary<string, object>());

        // Missing keys give an empty Guid, an empty string (not null) for Name, a null
        // ExpirationDate and false.
        Assert.Equal((Guid.Empty, "", null, false), (sheet._id, sheet.Name, sheet.ExpirationDate, sheet.IsArchived));
        Assert.False(rule.IsActive);
        // A watermark with no _id falls back to SingletonID rather than staying empty.
        Assert.Equal(PriceChangeSweepWatermark.SingletonID, watermark._id);
        Assert.Equal(0, VolumeDiscount.FromDictionary(empty).MaxQuantity);
        // Defaults alone don't make a valid sheet, because the empty Name fails validation.
        Assert.NotEmpty(sheet.Validate());
    }

    [Fact]
    public void Decimals_are_rounded_to_each_entitys_places()
    {
        // One dictionary feeds two entities; each reads only its own key and rounds it to its own
        // places.
        var exact = new Dictionary<string, object?> { ["DiscountPercent"] = 2.3449m, ["Price"] = 1.23456749m };

        // DiscountPercent keeps two places, so 2.3449 becomes 2.34.
        Assert.Equal(2.34m, VolumeDiscount.FromDictionary(exact).DiscountPercent);
        // Price keeps six places, and the seventh digit is 4, so 1.23456749 becomes 1.234567.
        Assert.Equal(1.234567m, PriceSheetDetail.FromDictionary(exact).Price);
        // A string value is parsed and then rounded to four places, so 40.12349 becomes 40.1235.
        Assert.Equal(40.1235m, MarkupRule.FromDictionary(new Dictionary<string, object> { ["Value"] = "40.12349" }).Value);
    }

    [Fact]
    public void An_unreadable_value_throws_unless_the_reader_tolerates_it()
    {
        var badID = new Dictionary<string, object?> { ["_id"] = "not-a-guid", ["FriendlyID"] = "Retail" };

        // A sheet's unreadable _id throws, and the message quotes the key it came from.
        FormatException error = Assert.Throws<FormatException>(() => PriceSheet.FromDictionary(badID));
        Assert.Contains("'_id'", error.Message);

        MarkupRule rule = MarkupRule.FromDictionary(new Dictionary<string, object>
        {
            ["_id"] = "not-a-guid", ["IsActive"] = "maybe", ["DateCreated"] = "someday"
        });
        // A markup rule reads these three fields tolerantly, so each unreadable value loads as its
        // default instead of throwing.
        Assert.Equal((Guid.Empty, false, default(DateTime)), (rule._id, rule.IsActive, rule.DateCreated));
    }
}
