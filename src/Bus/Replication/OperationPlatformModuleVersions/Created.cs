/*
 * Holds two identifiers, a module mode, two nullable configuration strings and audit fields in a
 * sealed, mutable record that satisfies both the domain interface and IAuditable.
 */
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.OperationPlatformModuleVersions;

public static partial class OperationPlatformModuleVersion
{
    public sealed record Created : dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions.IOperationPlatformModuleVersion, IAuditable
    {
        public Guid OperationId { get; set; }
        public Guid PlatformModuleVersionId { get; set; }
        public ModuleMode Mode { get; set; }
        public string? Configuration { get; set; }
        public string? ReplicationConfiguration { get; set; }
        
        /// <summary>
        /// The required modifier makes initializers set CreatedBy and LastModifiedBy, but both
        /// DateTime fields silently stay at DateTime.MinValue if omitted.
        /// </summary>
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
    }
}
