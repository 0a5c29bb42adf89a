/*
 * Auditable link pairing one client with one platform by their identifiers.
 */
namespace dalrimex.Agency.Core.Domain.ClientPlatforms
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IClientPlatform : IAuditable
    {
        Guid ClientId { get; set; }
        Guid PlatformId { get; set; }
    }
}
