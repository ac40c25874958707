namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// Base type for typed failures raised when a pricing operation is invalid — for example a
/// missing required input or a conflicting selection. A caller can catch
/// <see cref="PricingException"/> (or a narrower subclass) without a blanket
/// <c>catch (Exception)</c>.
/// </summary>
public class PricingException : Exception
{
  /// <summary>
  /// The base type for these pricing failures; catching it leaves out MarkupRuleViolationException.
  /// </summary>
  public PricingException(string message) : base(message)
  {
  }

  /// <summary>
  /// This overload keeps the underlying exception as InnerException.
  /// </summary>
  public PricingException(string message, Exception innerException) : base(message, innerException)
  {
  }
}
