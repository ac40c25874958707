/*
 * Shows the pricing core end to end. It checks two sheets that share one customer for a common
 * active day, prices one cost with both markup strategies, round-trips a sheet through its
 * dictionary form and builds a creation notification from it. Each step only prints its result.
 */
using LANBEREX.PricingContext.Core.Exceptions;
using LANBEREX.PricingContext.Core.Model;
using LANBEREX.PricingContext.Core.Notifications;
using LANBEREX.PricingContext.Core.Rules;

Guid customer = Guid.NewGuid();
var spring = new PriceSheet { _id = Guid.NewGuid(), Name = "Spring", EffectiveDate = new DateTime(2026, 3, 1), ExpirationDate = new DateTime(2026, 5, 31) };
var easter = new PriceSheet { _id = Guid.NewGuid(), Name = "Easter", EffectiveDate = new DateTime(2026, 4, 1), ExpirationDate = new DateTime(2026, 4, 30) };
spring.AssignCustomer(customer);
easter.AssignCustomer(customer);

// Easter's window lies inside Spring's, and both sheets carry the same customer, so a clash is
// found and its message printed.
if (spring.FindActiveDayClash(spring.AssignedCustomers, [easter]) is { } clash)
{
    Console.WriteLine(new PriceSheetActiveDayClashException(spring, clash).Message);
}

var request = new PriceResolutionRequest
{
    ProductID = Guid.NewGuid(), CustomerID = customer, Quantity = 1, BaseCost = 60m, PricingDate = new DateTime(2026, 4, 10)
};
var rule = new MarkupRule { Value = 40m };
// With a value of 40 on a cost of 60, the percent markup gives 60 × 1.40 = 84 and the fixed margin
// gives 60 / (1 − 0.40) = 100.
foreach (IMarkupRuleStrategy strategy in new IMarkupRuleStrategy[] { new MarkupPercentStrategy(), new FixedMarginPercentStrategy() })
{
    Console.WriteLine($"{strategy.RuleType} {rule.Value} on a cost of {request.BaseCost}: {strategy.ResolveUnitPrice(rule, request)}");
}

PriceSheet copy = PriceSheet.FromDictionary(spring.ToDictionary());
Console.WriteLine($"Round trip: {copy.Name}, {copy.EffectiveDate:yyyy-MM-dd} to {copy.ExpirationDate:yyyy-MM-dd}");

Console.WriteLine(PriceSheetNotification.From<PriceSheetCreatedNotification>(spring, DateTime.UtcNow).NotificationType);
