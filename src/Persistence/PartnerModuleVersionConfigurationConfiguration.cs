/*
 * Maps an IPartnerModuleVersionConfiguration entity type to the
 * agency.PartnerModuleVersionConfiguration table for Entity Framework Core. Configure sets the
 * table first and then calls ConfigureEntity, which sets the key, the required columns, the JSON
 * column type and the auditable properties. A subclass can override Configure and still reuse
 * ConfigureEntity. The private structs hold only name constants.
 */
using dalrimex.Agency.Core.Domain.PartnerModuleVersionConfigurations;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class PartnerModuleVersionConfigurationConfiguration<TPartnerModuleVersionConfiguration>
    : IEntityTypeConfiguration<TPartnerModuleVersionConfiguration>
    where TPartnerModuleVersionConfiguration : class, IPartnerModuleVersionConfiguration
{
    public virtual void Configure(EntityTypeBuilder<TPartnerModuleVersionConfiguration> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);

        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TPartnerModuleVersionConfiguration> builder)
    {
        // Because PartnerModuleVersionId is the primary key, the table holds at most one
        // configuration row for each PartnerModuleVersionId.
        builder.HasKey(t => t.PartnerModuleVersionId);

        builder.Property(t => t.PartnerModuleVersionId).IsRequired().HasColumnName(Columns.PartnerModuleVersionId);
        builder.Property(t => t.Type).IsRequired().HasColumnName(Columns.Type);
        // The jsonb column type makes PostgreSQL store Configuration as parsed JSON rather than
        // plain text.
        builder.Property(t => t.Configuration).IsRequired().HasColumnName(Columns.Configuration).HasColumnType("jsonb");

        builder.AddAuditableProperties();
    }

    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "PartnerModuleVersionConfiguration";
    }

    private struct Columns
    {
        public const string PartnerModuleVersionId = "PartnerModuleVersionId";
        public const string Type = "Type";
        public const string Configuration = "Configuration";
    }
}
