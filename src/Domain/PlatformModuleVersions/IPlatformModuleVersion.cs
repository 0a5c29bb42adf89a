/*
 * A versioned module on a platform with an activation cost; the navigation variant exposes the
 * platform and module objects alongside their identifiers.
 */
namespace dalrimex.Agency.Core.Domain.PlatformModuleVersions
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IPlatformModuleVersion : IAuditable
    {
        Guid Id { get; set; }
        Guid PlatformId { get; set; }
        Guid ModuleId { get; set; }
        string Version { get; set; }
        double ActivationCost { get; set; }
    }

    public interface IPlatformModuleVersionWithNavigation : IPlatformModuleVersion
    {
        Platforms.IPlatform Platform { get; }
        Modules.IModule Module { get; }
    }
}
