namespace LANBEREX.PricingContext.Core.Formulas;

/// <summary>
/// The result of evaluating one formula against one product's context.
/// <see cref="FormulaPriced"/> carries the evaluated price;
/// <see cref="FormulaEvaluationFailed"/> carries a human-safe reason instead.
/// </summary>
public abstract record FormulaEvaluationOutcome;

/// <summary>
/// Formula evaluated successfully to a computed price.
/// </summary>
/// <param name="Price">The product's computed price.</param>
/// <param name="BasePriceMissing">
/// `true` when there was no listed price to seed the formula with.
/// </param>
public sealed record FormulaPriced(decimal Price, bool BasePriceMissing) : FormulaEvaluationOutcome;

/// <summary>
/// Formula could not produce a price.
/// </summary>
/// <param name="Reason">A human-safe message, never a raw compiler/runtime exception string.</param>
public sealed record FormulaEvaluationFailed(string Reason) : FormulaEvaluationOutcome;
