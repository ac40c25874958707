// Stands in for the B3.Data.Core package's SafeDictionaryValues: only what src/ calls.
using System.Globalization;

namespace B3.Data.Core.Dictionaries;

/// <summary>
/// Typed reads from a string-keyed dictionary. A missing key, null or DBNull reads as missing; a value already of the
/// wanted type is taken as it is, a string is parsed with the invariant culture and anything else is converted. A
/// value that can't be read throws a <see cref="FormatException"/> naming the key, or reads as missing when
/// <c>throwOnInvalid</c> is false.
/// </summary>
public static class SafeDictionaryValues
{
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static Guid? GetSafeGuidValue<TValue>(this IDictionary<string, TValue> dict, string key, bool throwOnInvalid = true) =>
        (Guid?)Read(dict, key, throwOnInvalid, Guid.Parse, value => Guid.Parse(Convert.ToString(value, Invariant)!));

    public static string? GetSafeStringValue<TValue>(this IDictionary<string, TValue> dict, string key) =>
        (string?)Read(dict, key, true, text => text, value => Convert.ToString(value, Invariant)!);

    public static DateTime? GetSafeDateTimeValue<TValue>(this IDictionary<string, TValue> dict, string key, bool throwOnInvalid = true) =>
        (DateTime?)Read(dict, key, throwOnInvalid, text => DateTime.Parse(text, Invariant, DateTimeStyles.RoundtripKind),
                        value => Convert.ToDateTime(value, Invariant));

    public static bool? GetSafeBooleanValueNullable<TValue>(this IDictionary<string, TValue> dict, string key, bool throwOnInvalid = true) =>
        (bool?)Read(dict, key, throwOnInvalid, bool.Parse, value => Convert.ToBoolean(value, Invariant));

    public static int GetSafeIntValue<TValue>(this IDictionary<string, TValue> dict, string key) =>
        (int?)Read(dict, key, true, text => int.Parse(text, Invariant), value => Convert.ToInt32(value, Invariant)) ?? 0;

    public static decimal GetSafeDecimalValue<TValue>(this IDictionary<string, TValue> dict, string key, int decimalPlaces) =>
        GetSafeDecimalValueNullable(dict, key, decimalPlaces) ?? 0m;

    public static decimal? GetSafeDecimalValueNullable<TValue>(this IDictionary<string, TValue> dict, string key, int decimalPlaces)
    {
        decimal? value = (decimal?)Read(dict, key, true, text => decimal.Parse(text, NumberStyles.Number, Invariant),
                                        raw => Convert.ToDecimal(raw, Invariant));
        return value is null ? null : Math.Round(value.Value, decimalPlaces);
    }

    private static object? Read<TValue, T>(IDictionary<string, TValue> dict, string key, bool throwOnInvalid,
                                           Func<string, T> parse, Func<object, T> convert)
    {
        if (!dict.TryGetValue(key, out TValue? raw) || raw is null || raw is DBNull)
        {
            return null;
        }

        try
        {
            return raw switch
            {
                T typed => typed,
                string text => parse(text),
                _ => convert(raw)
            };
        }
        catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
        {
            return throwOnInvalid
                ? throw new FormatException($"The value under '{key}' can't be read as {typeof(T).Name}.", ex)
                : null;
        }
    }
}
