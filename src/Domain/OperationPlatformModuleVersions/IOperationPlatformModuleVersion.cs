/*
 * Links an operation to a platform module version with a mode and two configuration strings, one
 * general and one for replication; the navigation variant exposes the operation and the version
 * with its platform and module.
 */
namespace dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IOperationPlatformModuleVersion : IAuditable
    {
        Guid OperationId { get; set; }
        Guid PlatformModuleVersionId { get; set; }
        Modules.ModuleMode Mode { get; set; }
        string Configuration { get; set; }
        string ReplicationConfiguration { get; set; }
    }

    public interface IOperationPlatformModuleVersionWithNavigation : IOperationPlatformModuleVersion, IAuditable
    {
        Operations.IOperation Operation { get; }
        PlatformModuleVersions.IPlatformModuleVersionWithNavigation PlatformModuleVersion { get; }
    }
}
