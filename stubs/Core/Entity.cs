// Stand-in for the maker's dalrimex.Core library (namespace dalrimex.Core.Interfaces.Entity), which no
// registry serves: only the members this project's code uses.
namespace dalrimex.Core.Interfaces.Entity;

/// <summary>Who created and who last changed an entity, and when.</summary>
public interface IAuditable
{
    string CreatedBy { get; set; }
    DateTime CreatedAt { get; set; }
    string LastModifiedBy { get; set; }
    DateTime LastModifiedAt { get; set; }
}

/// <summary>An entity that may carry the identifier it has in an outside system.</summary>
public interface IExternalReference
{
    string? ExternalReference { get; set; }
}
