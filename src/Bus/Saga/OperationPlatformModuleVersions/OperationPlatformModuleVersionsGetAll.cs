using dalrimex.Bus.Saga;
using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Saga.OperationPlatformModuleVersions;

/// <summary>
/// Groups the request, reply and payload records for one bus exchange, so the three shapes travel
/// together and change together.
/// </summary>
public static class OperationPlatformModuleVersionsGetAll
{
    /// <summary>
    /// Empty command requesting the configured operation platform module versions.
    /// </summary>
    public sealed record Command;

    /// <summary>
    /// Response containing operation platform module versions.
    /// </summary>
    public sealed record Response : EntityResponseGetAllBase<Data>;

    /// <summary>
    /// Configured operation platform module versions.
    /// </summary>
    public sealed record Data
    {
        /// <summary>The configured operation's id.</summary>
        public Guid OperationId { get; set; }
        
        /// <summary>
        /// All platform module versions configured for the operation.
        /// </summary>
        public IEnumerable<OperationPlatformModuleVersionDto> PlatformModuleVersions { get; set; } = [];
    }

    /// <summary>
    /// Flattened platform module version.
    /// </summary>
    public sealed record OperationPlatformModuleVersionDto : IOperationPlatformModuleVersion, IAuditable
    {
        /// <summary>
        /// This is repeated on each entry because the record implements
        /// IOperationPlatformModuleVersion. It is expected to match the enclosing Data.OperationId.
        /// </summary>
        public Guid OperationId { get; set; }
        public Guid PlatformModuleVersionId { get; set; }
        public dalrimex.Agency.Core.Domain.Modules.ModuleMode Mode { get; set; }
        /// <summary>
        /// Null means no configuration is stored for this module version.
        /// </summary>
        public string? Configuration { get; set; }
        public string? ReplicationConfiguration { get; set; }
        /// <summary>
        /// Required so every entry names who created it; the compiler rejects an initializer that
        /// leaves it unset.
        /// </summary>
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
    }
}
