using System.ComponentModel.DataAnnotations;
using System.Reflection;
using B3.Data.Core;
using B3.Data.Core.Dictionaries;
using B3.Data.Core.DapperContrib;
using LANBEREX.PricingContext.Core.Interfaces;

namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// A named block of pricing effective over a date window, assigned to
/// customers for as long as it's in effect.
/// </summary>
public sealed class PriceSheet : PersistableEntity, IPriceAuditable
{
    #region Model members

    [ExplicitKey]
    [Required]
    public override Guid _id { get; set; }

    /// <summary>Long name</summary>
    [Required]
    [StringLength(50)]
    public string Name { get; set; } = string.Empty;

    /// <summary>Description</summary>
    [StringLength(255)]
    public string? Description { get; set; }

    /// <summary>Start of validity date</summary>
    [Required]
    public DateTime EffectiveDate { get; set; }

    /// <summary>End of validity date</summary>
    public DateTime? ExpirationDate { get; set; }

    [StringLength(128)]
    public string CreatedBy { get; set; } = string.Empty;

    public DateTime DateCreated { get; set; }

    public DateTime DateUpdated { get; set; }

    [StringLength(128)]
    public string? UpdatedBy { get; set; }

    /// <summary>Soft delete flag.</summary>
    public bool IsArchived { get; set; }

    /// <summary>
    /// Customers this sheet currently applies to, as a comma-delimited list of
    /// customer IDs. Read and written through the helpers on this class. Null
    /// when nobody is assigned.
    /// </summary>
    public string? AssignedCustomerIDs { get; set; }

    /// <summary>Display name</summary>
    protected override Func<string> FriendlyIDFunc => () => Name;

    #endregion

    #region Helpers

    /// <summary>
    /// Whether this sheet's window covers <paramref name="asOfDate"/>.
    /// Expiration is inclusive; null means open-ended. Compared by day — a
    /// pricing decision is a business date, so intraday time drops out.
    /// </summary>
    public bool IsActiveOn(DateTime asOfDate)
    {
        // Both sides drop to midnight, so a sheet effective at 10:00 already covers 08:00 that
        // day, and one expiring at 00:00 still covers that whole day.
        return EffectiveDate.Date <= asOfDate.Date
            && (ExpirationDate is null || asOfDate.Date <= ExpirationDate.Value.Date);
    }

    /// <summary>
    /// Whether the two windows touch end to end — one ends on the day the
    /// other begins, in either order. A sheet with no expiration never ends,
    /// so its end touches nothing.
    /// </summary>
    public bool TouchesWindowOf(PriceSheet other)
    {
        ArgumentNullException.ThrowIfNull(other);

        // Matched by ID rather than reference, so a sheet never touches or clashes with another
        // instance carrying its own ID.
        if (other._id == _id)
        {
            return false;
        }

        DateTime? thisExpiration = ExpirationDate?.Date;
        DateTime otherEffective = other.EffectiveDate.Date;

        // Expiration is inclusive in IsActiveOn, so two touching sheets also share that day and
        // SharesAnActiveDayWith is true for them as well.
        if (thisExpiration == otherEffective)
        {
            return true;
        }

        DateTime? otherExpiration = other.ExpirationDate?.Date;
        DateTime thisEffective = EffectiveDate.Date;

        // Testing both directions makes this symmetric, which lets TouchingSheetIDs check each
        // pair only once.
        if (otherExpiration == thisEffective)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Whether the two windows are both active on the same day — checked on
    /// the later of the two effective dates, the first day both could be in
    /// effect. A sheet with no expiration is treated as active indefinitely.
    /// </summary>
    public bool SharesAnActiveDayWith(PriceSheet other)
    {
        ArgumentNullException.ThrowIfNull(other);

        if (other._id == _id)
        {
            return false;
        }

        // The later start is the only day worth testing: if the windows overlap at all it lies in
        // both, and if either misses it they cannot overlap. A sheet through day 10 and one from
        // day 10 share day 10.
        DateTime laterStart = LaterStartDateThan(other);

        return IsActiveOn(laterStart) && other.IsActiveOn(laterStart);
    }

    /// <summary>
    /// The clash, if any, among <paramref name="others"/>: the first
    /// non-archived sheet that shares an active day with this one and is
    /// assigned to one of <paramref name="customerIDs"/>, together with that
    /// customer and the shared day.
    /// </summary>
    public PriceSheetActiveDayClash? FindActiveDayClash(IEnumerable<Guid> customerIDs, 
        IEnumerable<PriceSheet> others)
    {
        // Materialized once because it is searched again for every other sheet, so a lazy sequence
        // is not re-enumerated each time.
        ICollection<Guid> members = customerIDs as ICollection<Guid> ?? customerIDs.ToList();

        foreach (PriceSheet other in others)
        {
            if (other._id == _id || other.IsArchived || !this.SharesAnActiveDayWith(other))
            {
                continue;
            }

            // Guid.Empty can serve as the no-match value because Parse drops Guid.Empty, so
            // IsAssignedTo(Guid.Empty) is always false.
            Guid member = members.FirstOrDefault(other.IsAssignedTo);

            if (member == Guid.Empty)
            {
                continue;
            }

            // Only the first clash in enumeration order is reported; the later start date is the
            // first day both sheets share.
            return new PriceSheetActiveDayClash(member, other, LaterStartDateThan(other));
        }

        return null;
    }

    private DateTime LaterStartDateThan(PriceSheet other)
    {
        return (EffectiveDate.Date > other.EffectiveDate.Date) ? EffectiveDate.Date : other.EffectiveDate.Date;
    }

    /// <summary>
    /// The IDs of every sheet in the collection that touches at least one
    /// other. Archived sheets are ignored on both sides.
    /// </summary>
    public static IReadOnlySet<Guid> TouchingSheetIDs(IEnumerable<PriceSheet> sheets)
    {
        List<PriceSheet> active = sheets.Where(sheet => !sheet.IsArchived).ToList();
        HashSet<Guid> flagged = new HashSet<Guid>();

        for (int a = 0; a < active.Count; a++)
        {
            // Starting at a + 1 tests each unordered pair once and never a sheet against itself: n
            // sheets cost n(n-1)/2 checks, 45 for 10.
            for (int b = a + 1; b < active.Count; b++)
            {
                if (active[a].TouchesWindowOf(active[b]))
                {
                    flagged.Add(active[a]._id);
                    flagged.Add(active[b]._id);
                }
            }
        }

        return flagged;
    }

    #endregion

    #region Archival

    /// <summary>
    /// Marks the sheet archived. Persisting is the caller's job.
    /// </summary>
    /// <remarks>
    /// Archiving a sheet doesn't touch <see cref="AssignedCustomerIDs"/>.
    /// </remarks>
    public void Archive() => IsArchived = true;

    public void Unarchive() => IsArchived = false;

    #endregion

    #region Assignments

    /// <summary>
    /// The customers this sheet currently applies to, parsed from
    /// <see cref="AssignedCustomerIDs"/>.
    /// </summary>
    public IReadOnlyList<Guid> AssignedCustomers =>
        Parse(AssignedCustomerIDs);

    /// <summary>
    /// Whether the customer is named anywhere in the list.
    /// </summary>
    public bool IsAssignedTo(Guid customerID) =>
        AssignedCustomers.Contains(customerID);

    /// <summary>
    /// Adds the customer to the list, preserving order. Returns false if
    /// already assigned, so the caller can skip a redundant rewrite. The
    /// caller persists the sheet.
    /// </summary>
    public bool AssignCustomer(Guid customerID)
    {
        IReadOnlyList<Guid> current = AssignedCustomers;

        if (current.Contains(customerID))
        {
            return false;
        }

        // Rebuilding from the parsed list also drops malformed or duplicate entries already in the
        // stored string.
        AssignedCustomerIDs = Join(current.Append(customerID));

        return true;
    }

    /// <summary>
    /// Removes the customer from the list. Returns false if the customer
    /// wasn't assigned.
    /// </summary>
    public bool UnassignCustomer(Guid customerID)
    {
        IReadOnlyList<Guid> current = AssignedCustomers;

        if (!current.Contains(customerID))
        {
            return false;
        }

        // Removing the last customer yields null through Join, never an empty string.
        AssignedCustomerIDs = Join(current.Where(id => id != customerID));

        return true;
    }

    private static IReadOnlyList<Guid> Parse(string? value)
    {
        // Blank entries and surrounding spaces are ignored, unparsable parts and Guid.Empty are
        // dropped, and duplicates collapse in first-seen order, so " x, ,x" with x a valid ID
        // gives one entry.
        return string.IsNullOrWhiteSpace(value)
            ? new List<Guid>()
            : value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Select(part => Guid.TryParse(part, out Guid id) ? id : Guid.Empty)
                .Where(id => id != Guid.Empty)
                .Distinct()
                .ToList();
    }

    private static string? Join(IEnumerable<Guid> customerIDs)
    {
        string joined = string.Join(',', customerIDs.Select(id => id.ToString()));

        // An empty list is stored as null, keeping the rule that AssignedCustomerIDs is null when
        // nobody is assigned.
        return joined.Length == 0 ? null : joined;
    }

    #endregion

    #region Validation

    public IList<ValidationResult> Validate()
    {
        List<ValidationResult> results = new List<ValidationResult>();
        // DeclaredOnly limits the checks to properties declared on this class; properties defined
        // only in the base type are not validated.
        PropertyInfo[] properties = typeof(PriceSheet).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        foreach (PropertyInfo propertyInfo in properties)
        {
            ValidationAttribute[] validationAttributes = propertyInfo.GetCustomAttributes(typeof(ValidationAttribute), true).Cast<ValidationAttribute>().ToArray();
            if (validationAttributes.Length == 0)
            {
                continue;
            }

            ValidationContext context = new ValidationContext(this)
            {
                MemberName = propertyInfo.Name
            };
            // Results from every property accumulate in one list, so validation does not stop at
            // the first failure.
            Validator.TryValidateValue(propertyInfo.GetValue(this), context, results, validationAttributes);
        }

        return results;
    }

    #endregion

    #region Dictionary Conversion

    public IDictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { "_id", this._id.ToString() },
            { "FriendlyID", this.Name },
            { "Description", this.Description },
            { "EffectiveDate", this.EffectiveDate },
            { "ExpirationDate", this.ExpirationDate },
            { "DateCreated", this.DateCreated },
            { "CreatedBy", this.CreatedBy },
            { "DateUpdated", this.DateUpdated },
            { "UpdatedBy", this.UpdatedBy },
            { "IsArchived", this.IsArchived },
            { "AssignedCustomerIDs", this.AssignedCustomerIDs }
        };
    }

    public static PriceSheet FromDictionary(IDictionary<string, object?> dict)
    {
        PriceSheet model = new PriceSheet();
        // Where a value comes back null, the fallback is Guid.Empty, an empty string, a default
        // date or false, so the result can fail Validate, for example on an empty Name.
        model._id = dict.GetSafeGuidValue("_id") ?? Guid.Empty;
        model.Name = dict.GetSafeStringValue("FriendlyID") ?? string.Empty;
        model.Description = dict.GetSafeStringValue("Description");
        model.EffectiveDate = dict.GetSafeDateTimeValue("EffectiveDate") ?? default;
        model.ExpirationDate = dict.GetSafeDateTimeValue("ExpirationDate");
        model.DateCreated = dict.GetSafeDateTimeValue("DateCreated") ?? default;
        model.CreatedBy = dict.GetSafeStringValue("CreatedBy") ?? string.Empty;
        model.DateUpdated = dict.GetSafeDateTimeValue("DateUpdated") ?? default;
        model.UpdatedBy = dict.GetSafeStringValue("UpdatedBy");
        model.IsArchived = dict.GetSafeBooleanValueNullable("IsArchived") ?? false;
        model.AssignedCustomerIDs = dict.GetSafeStringValue("AssignedCustomerIDs");

        return model;
    }

    #endregion
}

/// <summary>
/// An effectivity clash: the other sheet the candidate would share an active
/// day with, the customer both are assigned to, and the first day they share.
/// </summary>
/// <remarks>Not persisted; produced by
/// <see cref="PriceSheet.FindActiveDayClash"/> from sheets already in memory.
/// </remarks>
public sealed record PriceSheetActiveDayClash(Guid CustomerID, PriceSheet OtherSheet, DateTime SharedDay);
