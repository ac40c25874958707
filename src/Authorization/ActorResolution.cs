using System.Security.Claims;

namespace LANBEREX.PricingContext.Core.Authorization;

/// <summary>
/// Shared help for telling whether the calling principal could be resolved.
/// </summary>
public static class ActorResolution
{
  /// <summary>
  /// Fallback actor name used when no real actor can be resolved.
  /// </summary>
  public const string Unresolved = "unknown-user";

  /// <summary>
  /// Non-technical refusal message shown when <see cref="IsUnresolved(string?)"/> is `true` at a
  /// save.
  /// </summary>
  public const string SaveRefusedMessage =
    "We couldn't verify who you're signed in as, so this change was not saved. " +
    "Please sign in again; if the problem continues, contact support.";

  /// <summary>
  /// Whether <paramref name="actorName"/> is the <see cref="Unresolved"/> string, or is
  /// null/blank — i.e. no real caller identity could be resolved.
  /// </summary>
  public static bool IsUnresolved(string? actorName) =>
    string.IsNullOrWhiteSpace(actorName) || actorName == Unresolved;
}
