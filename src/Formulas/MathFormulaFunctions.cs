using System.Text.RegularExpressions;

namespace LANBEREX.PricingContext.Core.Formulas;

/// <summary>
/// Helpers for turning formula text that uses .NET <c>Math.</c> calls into a simpler form.
/// </summary>
public partial class MathFormulaFunctions
{



  /// <summary>
  /// Example: "Math.Round(a * 1.2, 2)" becomes "round(a * 1.2, 2)". With removeOuterRound it
  /// becomes "a * 1.2".
  /// </summary>
  public static string SimplifyMathFormulaText(string formula, bool removeOuterRound = false)
  {

    // A null or empty formula is returned unchanged.
    if (string.IsNullOrEmpty(formula)) return formula;

    // Replace Math.(\w+) with just the method name (group in lowercase)
    var result = DotNetMathFunctionRegex().Replace(formula, m => m.Groups["func"].Value.ToLower());

    // Only a round that wraps the whole text is stripped.
    if (removeOuterRound)
    {
      // Testing for any round methods on the outer
      var match = OuterRoundRegex().Match(result);

      if (match.Success)
      {

        // Extract the inner expression and return it
        result = match.Groups["inner"].Value;
      }
    }


    return result;
  }


  [GeneratedRegex(@"Math\.(?<func>\w+)")]
  private static partial Regex DotNetMathFunctionRegex();

  /// <summary>
  /// Anchored at both ends, and the inner text must balance its parentheses, so "round(a, 2) + 1"
  /// and "round(a, 2) + round(b, 2)" are left unchanged.
  /// </summary>
  [GeneratedRegex(@"^round\((?<inner>(?:[^()]|\((?<depth>)|\)(?<-depth>))+(?(depth)(?!))),\s*\d+\)$")]
  private static partial Regex OuterRoundRegex();
}
