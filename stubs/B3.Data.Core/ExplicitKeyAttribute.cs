// Stands in for the B3.Data.Core package's ExplicitKeyAttribute: only what src/ calls.
namespace B3.Data.Core.DapperContrib;

/// <summary>Marks a key property whose value the entity supplies itself.</summary>
[AttributeUsage(AttributeTargets.Property)]
public sealed class ExplicitKeyAttribute : Attribute
{
}
