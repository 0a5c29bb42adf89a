/*
 * Maps the link between a license and a partner module version onto
 * agency.LicensePartnerModuleVersion, for any entity type that implements
 * ILicensePartnerModuleVersion. Configure names the table and then calls ConfigureEntity.
 * ConfigureEntity sets the composite key, the required columns and the shared auditable
 * properties. A derived class that overrides Configure can still reuse ConfigureEntity.
 */
using dalrimex.Agency.Core.Domain.LicensePartnerModuleVersions;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class LicensePartnerModuleVersionConfiguration<TLicensePartnerModuleVersion>
    : IEntityTypeConfiguration<TLicensePartnerModuleVersion>
    where TLicensePartnerModuleVersion : class, ILicensePartnerModuleVersion
{
    public virtual void Configure(EntityTypeBuilder<TLicensePartnerModuleVersion> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TLicensePartnerModuleVersion> builder)
    {
        // With this composite primary key, a license can reference a given partner module version
        // at most once. IsDefault is therefore stored once per pair.
        builder.HasKey(t => new { t.LicenseId, t.PartnerModuleVersionId });

        builder.Property(t => t.LicenseId).HasColumnName(Columns.LicenseId).IsRequired();
        builder.Property(t => t.PartnerModuleVersionId).HasColumnName(Columns.PartnerModuleVersionId).IsRequired();
        // Because of IsRequired, the flag column is non-nullable, so every pair must carry an
        // explicit true or false.
        builder.Property(t => t.IsDefault).HasColumnName(Columns.IsDefault).IsRequired();

        builder.AddAuditableProperties();
    }

    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "LicensePartnerModuleVersion";
    }

    private struct Columns
    {
        public const string LicenseId = "LicenseId";
        public const string PartnerModuleVersionId = "PartnerModuleVersionId";
        public const string IsDefault = "IsDefault";
    }
}
