/*
 * Holds a configuration string for a platform module version, tagged by the type enum as either
 * standard or replication.
 */
namespace dalrimex.Agency.Core.Domain.PlatformModuleVersionConfigurations
{
    using dalrimex.Core.Interfaces.Entity;

    public enum PlatformModuleVersionConfigurationType
    {
        Standard = 0,
        Replication,
    }

    public interface IPlatformModuleVersionConfiguration : IAuditable
    {
        Guid PlatformModuleVersionId { get; set; }
        PlatformModuleVersionConfigurationType Type { get; set; }
        string Configuration { get; set; }
    }
}
