/*
 * Covers price sheet windows, customer assignment and clash detection. Windows are compared by
 * calendar day; the expiration day is included and a null expiration leaves the window open. A
 * sheet never touches or shares a day with one that has its own _id. Assignments live in the
 * AssignedCustomerIDs text, which AssignedCustomers parses and every change rewrites.
 * FindActiveDayClash and TouchingSheetIDs build on the window checks and leave archived sheets
 * out.
 */
using LANBEREX.PricingContext.Core.Exceptions;
using LANBEREX.PricingContext.Core.Model;

namespace LANBEREX.PricingContext.Core.Tests;

public class PriceSheetTests
{
    private static readonly Guid Customer = Guid.NewGuid();

    private static PriceSheet Sheet(string name, DateTime effective, DateTime? expiration) =>
        new() { _id = Guid.NewGuid(), Name = name, EffectiveDate = effective, ExpirationDate = expiration };

    [Fact]
    public void Windows_are_compared_by_day_with_inclusive_expiration()
    {
        // June starts mid-morning, yet an earlier hour on its first day still counts, since only
        // the day is compared.
        PriceSheet june = Sheet("June", new DateTime(2026, 6, 1, 10, 0, 0), new DateTime(2026, 6, 30));
        PriceSheet july = Sheet("July", new DateTime(2026, 6, 30), null);
        PriceSheet autumn = Sheet("Autumn", new DateTime(2026, 9, 1), new DateTime(2026, 9, 30));

        Assert.True(june.IsActiveOn(new DateTime(2026, 6, 1, 8, 0, 0)));
        // The expiration day counts right up to its last minute.
        Assert.True(june.IsActiveOn(new DateTime(2026, 6, 30, 23, 59, 0)));
        Assert.False(june.IsActiveOn(new DateTime(2026, 7, 1)));
        Assert.False(june.IsActiveOn(new DateTime(2026, 5, 31)));
        Assert.True(july.IsActiveOn(new DateTime(2099, 1, 1)));

        // July starts on June's last day, so the two share that day in either direction.
        Assert.True(june.SharesAnActiveDayWith(july));
        Assert.True(july.SharesAnActiveDayWith(june));
        Assert.False(june.SharesAnActiveDayWith(autumn));
        // July starting on June's expiration day counts as touching from both sides; Autumn,
        // months later, touches neither.
        Assert.True(june.TouchesWindowOf(july));
        Assert.True(july.TouchesWindowOf(june));
        Assert.False(june.TouchesWindowOf(autumn));
    }

    [Fact]
    public void A_sheet_never_touches_or_shares_a_day_with_its_own_id()
    {
        PriceSheet sheet = Sheet("A", new DateTime(2026, 1, 1), new DateTime(2026, 1, 1));
        PriceSheet copy = Sheet("A copy", sheet.EffectiveDate, sheet.ExpirationDate);
        // Same window and same _id: identity alone makes the copy count as the same sheet.
        copy._id = sheet._id;

        Assert.False(sheet.TouchesWindowOf(copy));
        Assert.False(sheet.SharesAnActiveDayWith(copy));
    }

    [Fact]
    public void An_open_ended_sheet_touches_nothing_at_its_end()
    {
        PriceSheet open = Sheet("Open", new DateTime(2026, 1, 1), null);
        PriceSheet later = Sheet("Later", new DateTime(2026, 3, 1), null);

        // With no expiration, Open has no end day for Later to start on, so they don't touch,
        // although they overlap from Later's start onwards.
        Assert.False(open.TouchesWindowOf(later));
        Assert.True(open.SharesAnActiveDayWith(later));
    }

    [Fact]
    public void TouchingSheetIDs_flags_both_sides_and_ignores_archived_sheets()
    {
        PriceSheet first = Sheet("First", new DateTime(2026, 1, 1), new DateTime(2026, 1, 31));
        PriceSheet second = Sheet("Second", new DateTime(2026, 1, 31), new DateTime(2026, 2, 28));
        PriceSheet archived = Sheet("Archived", new DateTime(2026, 2, 28), null);
        PriceSheet alone = Sheet("Alone", new DateTime(2026, 6, 1), null);
        // Archived starts on Second's last day but is ignored. Only First and Second, which meet
        // on First's last day, are flagged, and Alone touches nothing.
        archived.Archive();

        IReadOnlySet<Guid> touching = PriceSheet.TouchingSheetIDs([first, second, archived, alone]);

        Assert.Equal(new HashSet<Guid> { first._id, second._id }, touching);
    }

    [Fact]
    public void Assignments_are_kept_in_order_and_an_empty_list_is_stored_as_null()
    {
        Guid other = Guid.NewGuid();
        PriceSheet sheet = Sheet("S", new DateTime(2026, 1, 1), null);

        Assert.True(sheet.AssignCustomer(Customer));
        // Assigning the same customer again returns false and adds nothing.
        Assert.False(sheet.AssignCustomer(Customer));
        Assert.True(sheet.AssignCustomer(other));
        Assert.Equal([Customer, other], sheet.AssignedCustomers);
        Assert.True(sheet.IsAssignedTo(other));

        Assert.True(sheet.UnassignCustomer(Customer));
        Assert.False(sheet.UnassignCustomer(Customer));
        Assert.True(sheet.UnassignCustomer(other));
        // Removing the last customer sets the text to null rather than an empty string.
        Assert.Null(sheet.AssignedCustomerIDs);
        Assert.False(sheet.IsAssignedTo(other));
    }

    [Fact]
    public void Malformed_empty_and_duplicate_entries_are_dropped_and_rewritten_away()
    {
        Guid other = Guid.NewGuid();
        PriceSheet sheet = Sheet("S", new DateTime(2026, 1, 1), null);
        // The text holds a leading space, an empty entry, non-GUID text, the empty GUID and an
        // upper-case duplicate, and only one Customer survives parsing.
        sheet.AssignedCustomerIDs = $" {Customer}, ,not-a-guid,{Guid.Empty},{Customer.ToString().ToUpperInvariant()}";

        Assert.Equal([Customer], sheet.AssignedCustomers);
        Assert.False(sheet.IsAssignedTo(Guid.Empty));

        sheet.AssignCustomer(other);

        // Any assignment change rewrites the text from the parsed list. The junk entries vanish
        // and the IDs are joined by commas with no spaces.
        Assert.Equal($"{Customer},{other}", sheet.AssignedCustomerIDs);
    }

    [Fact]
    public void FindActiveDayClash_reports_the_customer_sheet_and_first_shared_day()
    {
        PriceSheet candidate = Sheet("Spring", new DateTime(2026, 3, 1), new DateTime(2026, 5, 31));
        PriceSheet other = Sheet("Easter", new DateTime(2026, 4, 1), new DateTime(2026, 4, 30));
        other.AssignCustomer(Customer);

        // The candidate is in the list but is skipped by its own _id, and the first customer
        // belongs to no sheet. So the clash is on Customer with Easter, at Easter's first day, the
        // first day the two windows share.
        PriceSheetActiveDayClash? clash = candidate.FindActiveDayClash([Guid.NewGuid(), Customer], [candidate, other]);

        Assert.NotNull(clash);
        Assert.Equal(new PriceSheetActiveDayClash(Customer, other, new DateTime(2026, 4, 1)), clash);

        var exception = new PriceSheetActiveDayClashException(candidate, clash);
        Assert.Equal((Customer, candidate._id, other._id, new DateTime(2026, 4, 1)),
                     (exception.CustomerID, exception.PriceSheetID, exception.OtherPriceSheetID, exception.SharedDay));
        // The message gives the shared day as year-month-day and names the candidate first, then
        // the other sheet.
        Assert.Contains("on 2026-04-01: 'Spring' and 'Easter'", exception.Message);
    }

    [Fact]
    public void FindActiveDayClash_skips_archived_unassigned_and_separate_sheets()
    {
        PriceSheet candidate = Sheet("Spring", new DateTime(2026, 3, 1), new DateTime(2026, 5, 31));
        PriceSheet archived = Sheet("Archived", new DateTime(2026, 4, 1), null);
        PriceSheet unassigned = Sheet("Unassigned", new DateTime(2026, 4, 1), null);
        PriceSheet separate = Sheet("Summer", new DateTime(2026, 6, 1), null);
        archived.AssignCustomer(Customer);
        archived.Archive();
        separate.AssignCustomer(Customer);

        // Archived is left out, Unassigned has no customer in common, and Summer starts after
        // Spring expires, so no clash is found.
        Assert.Null(candidate.FindActiveDayClash([Customer], [archived, unassigned, separate]));
    }

    [Fact]
    public void Archive_and_Unarchive_flip_the_flag_and_keep_assignments()
    {
        PriceSheet sheet = Sheet("S", new DateTime(2026, 1, 1), null);
        sheet.AssignCustomer(Customer);

        sheet.Archive();
        Assert.True(sheet.IsArchived);
        // Archiving keeps the assignments, so unarchiving restores the sheet as it was.
        Assert.True(sheet.IsAssignedTo(Customer));

        sheet.Unarchive();
        Assert.False(sheet.IsArchived);
    }

    [Fact]
    public void Validate_reports_every_failing_property()
    {
        PriceSheet sheet = Sheet("", new DateTime(2026, 1, 1), null);
        // 256 characters is over Description's limit, as the error on that member shows.
        sheet.Description = new string('d', 256);

        IList<System.ComponentModel.DataAnnotations.ValidationResult> errors = sheet.Validate();

        // One result per failing property, with Name first and then Description.
        Assert.Equal(["Name", "Description"], errors.Select(e => e.MemberNames.Single()));
        Assert.Empty(Sheet("Valid", new DateTime(2026, 1, 1), null).Validate());
    }
}
