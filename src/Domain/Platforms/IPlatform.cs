/*
 * Auditable platform identified by an id, a key and a name.
 */
namespace dalrimex.Agency.Core.Domain.Platforms
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IPlatform : IAuditable
    {
        Guid Id { get; set; }
        string Key { get; set; }
        string Name { get; set; }
    }
}
