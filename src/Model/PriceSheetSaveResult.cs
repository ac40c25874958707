namespace LANBEREX.PricingContext.Core.Model;

/// <summary>
/// A saved price sheet and the non-blocking warnings raised while saving it.
/// </summary>
/// <remarks>
/// An empty <see cref="Warnings"/> list is the normal, successful save. A non-empty
/// <see cref="Warnings"/> list is <b>not</b> a failure — the sheet was still saved; the warnings
/// exist so a caller can surface them.
/// </remarks>
public sealed record PriceSheetSaveResult(PriceSheet Sheet, IReadOnlyList<string> Warnings);
