/*
 * Maps an IPartnerModuleVersion entity type to the agency.PartnerModuleVersion table for Entity
 * Framework Core. Configure sets the table first and then calls ConfigureEntity, which defines the
 * key, the unique index, the required columns and the auditable properties. A subclass can
 * override Configure and still call ConfigureEntity to reuse the column mapping. The private
 * structs only hold the schema, table and column name constants.
 */
using dalrimex.Agency.Core.Domain.PartnerModuleVersions;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class PartnerModuleVersionConfiguration<TPartnerModuleVersion>
    : IEntityTypeConfiguration<TPartnerModuleVersion>
    where TPartnerModuleVersion : class, IPartnerModuleVersion
{
    public virtual void Configure(EntityTypeBuilder<TPartnerModuleVersion> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);

        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TPartnerModuleVersion> builder)
    {
        builder.HasKey(t => t.Id);
        // The database rejects a second row with the same PartnerId, ModuleId and Version, so each
        // partner has at most one row per module and version.
        builder.HasIndex(t => new { t.PartnerId, t.ModuleId, t.Version }).IsUnique();

        // When an insert supplies no Id, the database fills it with the PostgreSQL function
        // uuid_generate_v4().
        builder.Property(t => t.Id).IsRequired().HasColumnName(Columns.Id).HasDefaultValueSql("uuid_generate_v4()");
        builder.Property(t => t.PartnerId).IsRequired().HasColumnName(Columns.PartnerId);
        builder.Property(t => t.ModuleId).IsRequired().HasColumnName(Columns.ModuleId);
        builder.Property(t => t.Version).IsRequired().HasColumnName(Columns.Version);

        builder.AddAuditableProperties();
    }

    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "PartnerModuleVersion";
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string PartnerId = "PartnerId";
        public const string ModuleId = "ModuleId";
        public const string Version = "Version";
    }
}
