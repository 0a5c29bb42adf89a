/*
 * Maps an operation's module entry onto agency.OperationModule, for any entity type that
 * implements IOperationModule. It uses a single Id key with a database-generated default. It also
 * stores references to the operation, the partner module version, the module and the version, plus
 * two JSON configuration columns, a mode and optional office URLs. Configure sets the table first.
 * ConfigureEntity then applies the key, the columns and the shared auditable properties.
 */
using dalrimex.Agency.Core.Domain.OperationModules;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class OperationModuleConfiguration<TOperationModule> : IEntityTypeConfiguration<TOperationModule>
    where TOperationModule : class, IOperationModule
{
    public virtual void Configure(EntityTypeBuilder<TOperationModule> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TOperationModule> builder)
    {
        builder.HasKey(t => t.Id);

        // If an insert supplies no Id, the database fills it with uuid_generate_v4(). This
        // PostgreSQL function comes from the uuid-ossp extension, so that extension has to exist
        // in the target database.
        builder.Property(t => t.Id)
               .HasColumnName(Columns.Id)
               .HasDefaultValueSql("uuid_generate_v4()")
               .IsRequired();
        builder.Property(t => t.OperationId).HasColumnName(Columns.OperationId).IsRequired();
        builder.Property(t => t.PartnerModuleVersionId).HasColumnName(Columns.PartnerModuleVersionId).IsRequired();
        // The jsonb type is PostgreSQL-specific. Neither JSON column is marked required, so
        // Configuration and ReplicationConfiguration may both be null.
        builder.Property(t => t.Configuration).HasColumnName(Columns.Configuration).HasColumnType("jsonb");
        builder.Property(t => t.ReplicationConfiguration).HasColumnName(Columns.ReplicationConfiguration).HasColumnType("jsonb");
        builder.Property(t => t.Mode).HasColumnName(Columns.Mode).IsRequired();
        builder.Property(t => t.ModuleId).HasColumnName(Columns.ModuleId).IsRequired();
        builder.Property(t => t.VersionId).HasColumnName(Columns.VersionId).IsRequired();
        // BackOfficeUrl and FrontOfficeUrl have no IsRequired call, unlike the identifier and Mode
        // columns.
        builder.Property(t => t.BackOfficeUrl).HasColumnName(Columns.BackOfficeUrl);
        builder.Property(t => t.FrontOfficeUrl).HasColumnName(Columns.FrontOfficeUrl);

        builder.AddAuditableProperties();
    }

    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "OperationModule";
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string OperationId = "OperationId";
        public const string PartnerModuleVersionId = "PartnerModuleVersionId";
        public const string Configuration = "Configuration";
        public const string ReplicationConfiguration = "ReplicationConfiguration";
        public const string Mode = "Mode";
        public const string ModuleId = "ModuleId";
        public const string VersionId = "VersionId";
        public const string BackOfficeUrl = "BackOfficeUrl";
        public const string FrontOfficeUrl = "FrontOfficeUrl";
    }
}
