/*
 * Maps a module version's configuration entity to the agency.PlatformModuleVersionConfiguration
 * table, keyed by module version id and type, with the configuration stored as jsonb. Configure
 * sets the table, then calls ConfigureEntity for the key and columns.
 */
using dalrimex.Agency.Core.Domain.PlatformModuleVersionConfigurations;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class PlatformModuleVersionConfigurationConfiguration<TPlatformModuleVersionConfiguration>
    : IEntityTypeConfiguration<TPlatformModuleVersionConfiguration>
    where TPlatformModuleVersionConfiguration : class, IPlatformModuleVersionConfiguration
{
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "PlatformModuleVersionConfiguration";
    }

    private struct Columns
    {
        /// <summary>Primary Key </summary>
        public const string PlatformModuleVersionId = "PlatformModuleVersionId";

        /// <summary>Primary Key </summary>
        public const string Type = "Type";

        public const string Configuration = "Configuration";
    }

    /// <summary>
    /// An override that skips the base call or ConfigureEntity leaves the table name and composite
    /// key unmapped.
    /// </summary>
    public virtual void Configure(EntityTypeBuilder<TPlatformModuleVersionConfiguration> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TPlatformModuleVersionConfiguration> builder)
    {
        // Composite key: each module version holds at most one configuration per Type, so a second
        // row with the same pair is rejected.
        builder.HasKey(t => new { t.PlatformModuleVersionId, t.Type });

        builder.Property(t => t.PlatformModuleVersionId).IsRequired().HasColumnName(Columns.PlatformModuleVersionId);
        builder.Property(t => t.Type).IsRequired().HasColumnName(Columns.Type);
        // jsonb is a PostgreSQL column type, so this mapping needs a PostgreSQL provider.
        builder.Property(t => t.Configuration).IsRequired().HasColumnName(Columns.Configuration).HasColumnType("jsonb");

        builder.AddAuditableProperties();
    }
}
