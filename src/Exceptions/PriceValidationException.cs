using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace LANBEREX.PricingContext.Core.Exceptions;

/// <summary>
/// An entity's own <c>Validate()</c> reported one or more problems. Collects every problem rather
/// than stopping at the first, so a caller sees the whole picture in one pass.
/// </summary>
public sealed class PriceValidationException : PricingException
{
  /// <summary>
  /// The message joins every ErrorMessage with "; ", for example "PriceSheetDetail failed
  /// validation: A; B". Errors holds the same list passed in.
  /// </summary>
  public PriceValidationException(string entityName, IList<ValidationResult> errors) :
    base($"{entityName} failed validation: {string.Join("; ", errors.Select(e => e.ErrorMessage))}")
  {
    Errors = errors;
  }

  /// <summary>
  /// The specific problems found. One <see cref="ValidationResult"/> per problem.
  /// </summary>
  public IList<ValidationResult> Errors { get; }
}
