/*
 * Mirrors the Created record member for member under a second nested type name, so only the record
 * type tells the two apart.
 */
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.OperationPlatformModuleVersions;

public static partial class OperationPlatformModuleVersion
{
    /// <summary>
    /// Record equality compares the runtime type too, so an Updated and a Created with identical
    /// values are never equal.
    /// </summary>
    public sealed record Updated : dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions.IOperationPlatformModuleVersion, IAuditable
    {
        public Guid OperationId { get; set; }
        public Guid PlatformModuleVersionId { get; set; }
        public ModuleMode Mode { get; set; }
        public string? Configuration { get; set; }
        public string? ReplicationConfiguration { get; set; }
        
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }

    }
}
