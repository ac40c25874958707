/*
 * Checks the notification types. The type name follows the class, the factory sets OccurredUtc and
 * SchemaVersion, and ToDictionary flattens a snapshot with IDs written as strings. The snapshot is
 * taken at the factory call, so later edits to the source entity don't show in it.
 */
using LANBEREX.PricingContext.Core.Model;
using LANBEREX.PricingContext.Core.Notifications;

namespace LANBEREX.PricingContext.Core.Tests;

public class NotificationTests
{
    private static readonly DateTime Occurred = new(2026, 5, 1, 12, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void PriceSheetNotification_copies_the_sheet_and_is_typed_by_class()
    {
        var sheet = new PriceSheet { _id = Guid.NewGuid(), Name = "Retail", EffectiveDate = new DateTime(2026, 1, 1), IsArchived = true };

        var archived = PriceSheetNotification.From<PriceSheetArchivedNotification>(sheet, Occurred);

        Assert.Equal("PriceSheetArchived", archived.NotificationType);
        Assert.Equal("PriceSheetCreated", PriceSheetNotification.From<PriceSheetCreatedNotification>(sheet, Occurred).NotificationType);
        Assert.Equal((Occurred, PricingNotification.CurrentSchemaVersion), (archived.OccurredUtc, archived.SchemaVersion));
        // Description and ExpirationDate are null on this sheet and appear as null entries, not as
        // missing keys; the dates stay DateTime values.
        Assert.Equal(new Dictionary<string, object>
        {
            ["PriceSheetID"] = sheet._id.ToString(), ["Name"] = "Retail", ["Description"] = null!,
            ["EffectiveDate"] = sheet.EffectiveDate, ["ExpirationDate"] = null!, ["IsArchived"] = true
        }, archived.ToDictionary());
    }

    [Fact]
    public void MarkupRuleNotification_copies_the_rule_at_the_time_of_the_call()
    {
        var rule = new MarkupRule { _id = Guid.NewGuid(), RuleCode = "R", RuleName = "Rule", RuleType = "MarkupPercent", Value = 40m };

        var saved = MarkupRuleNotification.From<MarkupRuleSavedNotification>(rule, Occurred);
        // The rule changes after the notification is built, yet the dictionary below still holds
        // 40.
        rule.Value = 50m;

        Assert.Equal("MarkupRuleSaved", saved.NotificationType);
        // IsActive comes out true although the test never set it, so a new MarkupRule starts
        // active.
        Assert.Equal(new Dictionary<string, object>
        {
            ["RuleID"] = rule._id.ToString(), ["RuleCode"] = "R", ["RuleName"] = "Rule", ["RuleType"] = "MarkupPercent",
            ["Value"] = 40m, ["IsActive"] = true
        }, saved.ToDictionary());
    }

    [Fact]
    public void Assignment_notification_carries_customer_and_sheet()
    {
        Guid customer = Guid.NewGuid(), sheet = Guid.NewGuid();

        var assigned = CustomerPriceSheetAssignmentNotification.For<CustomerAssignedToPriceSheetNotification>(customer, sheet, Occurred);

        Assert.Equal("CustomerAssignedToPriceSheet", assigned.NotificationType);
        Assert.Equal(Occurred, assigned.OccurredUtc);
        Assert.Equal(new Dictionary<string, object> { ["CustomerID"] = customer.ToString(), ["PriceSheetID"] = sheet.ToString() },
                     assigned.ToDictionary());
    }

    [Fact]
    public void PricesChanged_collapses_duplicates_and_takes_null_as_empty()
    {
        Guid sheet = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid();

        // The ID a appears twice. The duplicate is dropped and first-seen order is kept, so the
        // IDs join as a then b with a count of 2.
        var changed = PriceSheetPricesChangedNotification.For(sheet, [a, b, a], Occurred);
        var none = PriceSheetPricesChangedNotification.For(sheet, null!, Occurred);

        Assert.Equal("PriceSheetPricesChanged", changed.NotificationType);
        Assert.Equal(new Dictionary<string, object>
        {
            ["PriceSheetID"] = sheet.ToString(), ["ChangedProductIDs"] = $"{a},{b}", ["ChangedCount"] = 2
        }, changed.ToDictionary());
        // A null list is taken as empty, giving empty ID text and a count of zero.
        Assert.Equal(("", 0), ((string)none.ToDictionary()["ChangedProductIDs"], none.ChangedCount));
    }
}
