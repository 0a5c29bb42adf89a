/*
 * Links a license to a platform module version and flags whether that version is the default; the
 * navigation variant exposes the license and the version through their navigation-bearing
 * interfaces.
 */
namespace dalrimex.Agency.Core.Domain.LicensePlatformModuleVersions
{
    using dalrimex.Core.Interfaces.Entity;

    public interface ILicensePlatformModuleVersion : IAuditable
    {
        Guid LicenseId { get; set; }
        Guid PlatformModuleVersionId { get; set; }
        bool IsDefault { get; set; }
    }

    public interface ILicensePlatformModuleVersionWithNavigation : ILicensePlatformModuleVersion
    {
        Licenses.ILicenseWithNavigation License { get; }
        PlatformModuleVersions.IPlatformModuleVersionWithNavigation PlatformModuleVersion { get; }
    }
}
