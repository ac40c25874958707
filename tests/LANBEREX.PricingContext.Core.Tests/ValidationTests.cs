/*
 * Checks the Validate results of price sheet details and volume discount bands, the message
 * PriceValidationException builds from them, and which quantities a band contains. Members
 * flattens the results to member names so their order and count can be compared.
 */
using System.ComponentModel.DataAnnotations;
using LANBEREX.PricingContext.Core.Exceptions;
using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Tests;

public class ValidationTests
{
    private static IEnumerable<string> Members(IList<ValidationResult> errors) => errors.SelectMany(e => e.MemberNames);

    [Fact]
    public void An_unpriced_row_fails_until_priced()
    {
        PriceSheetDetail row = PriceSheetDetail.Unpriced(Guid.NewGuid(), Guid.NewGuid());

        // An unpriced row fails only on its missing Price.
        Assert.Equal(["Price"], Members(row.Validate()));

        row.Price = 9.99m;
        Assert.Empty(row.Validate());
    }

    [Fact]
    public void A_row_with_empty_ids_fails_on_each()
    {
        PriceSheetDetail row = PriceSheetDetail.Unpriced(Guid.Empty, Guid.Empty);
        row.Price = 1m;

        // Each empty ID gets its own error, in this order.
        Assert.Equal(["PriceSheetID", "ProductID"], Members(row.Validate()));
    }

    [Fact]
    public void A_band_reports_every_broken_rule()
    {
        var band = new VolumeDiscount { MinQuantity = -1, MaxQuantity = -1, DiscountPercent = 100.01m };
        // The negative MinQuantity and the percent above 100 fail, while a MaxQuantity of -1 is
        // not reported here.
        Assert.Equal(["MinQuantity", "DiscountPercent"], Members(band.Validate()));

        band = new VolumeDiscount { MinQuantity = 10, MaxQuantity = 5, DiscountPercent = -0.5m };
        // A top below the bottom fails on MaxQuantity, and a negative percent fails.
        Assert.Equal(["MaxQuantity", "DiscountPercent"], Members(band.Validate()));

        // 0 and 100 percent both pass, so the range is inclusive, and an open band with
        // MaxQuantity 0 is valid.
        Assert.Empty(new VolumeDiscount { MinQuantity = 10, MaxQuantity = 0, DiscountPercent = 100m }.Validate());
        Assert.Empty(new VolumeDiscount { MinQuantity = 0, MaxQuantity = 0, DiscountPercent = 0m }.Validate());
    }

    [Fact]
    public void PriceValidationException_joins_every_message()
    {
        IList<ValidationResult> errors = PriceSheetDetail.Unpriced(Guid.Empty, Guid.NewGuid()).Validate();

        var exception = new PriceValidationException("PriceSheetDetail", errors);

        // The entity name and "failed validation: " come first, then every message joined with ";
        // " in result order.
        Assert.Equal("PriceSheetDetail failed validation: The Price field is required.; PriceSheetID is required.",
                     exception.Message);
        Assert.Same(errors, exception.Errors);
        Assert.IsAssignableFrom<PricingException>(exception);
    }

    [Fact]
    public void A_band_contains_its_inclusive_range_and_an_open_band_has_no_top()
    {
        var band = new VolumeDiscount { MinQuantity = 10, MaxQuantity = 20 };
        var open = new VolumeDiscount { MinQuantity = 10, MaxQuantity = 0 };

        // Both ends are included, so 10 and 20 are in while 9 and 21 are out. The open band takes
        // any quantity from 10 up, even int.MaxValue.
        Assert.Equal([false, true, true, false], new[] { 9, 10, 20, 21 }.Select(band.Contains));
        Assert.Equal([false, true, true], new[] { 9, 10, int.MaxValue }.Select(open.Contains));
    }
}
