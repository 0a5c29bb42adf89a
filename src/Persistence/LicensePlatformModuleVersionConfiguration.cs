/*
 * Maps the link between a license and a platform module version to
 * agency.LicensePlatformModuleVersion. Each row is keyed by the pair of ids and carries a required
 * IsDefault flag and audit columns. Configure sets the table and then ConfigureEntity maps the key
 * and columns.
 */
using dalrimex.Agency.Core.Domain.LicensePlatformModuleVersions;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class LicensePlatformModuleVersionConfiguration<TLicensePlatformModuleVersion> : IEntityTypeConfiguration<TLicensePlatformModuleVersion> 
    where TLicensePlatformModuleVersion : 
    class, 
    ILicensePlatformModuleVersion
{
    public virtual void Configure(EntityTypeBuilder<TLicensePlatformModuleVersion> builder)
    {
        builder
            .ToTable(Table.Name, Table.Schema);
        
        ConfigureEntity(builder);
    }
    
    protected void ConfigureEntity(EntityTypeBuilder<TLicensePlatformModuleVersion> builder)
    {
        // Composite key: a license can hold many module versions, but each pair appears at most
        // once. For example, (L1, V1) and (L1, V2) can coexist, while a second (L1, V1) is
        // rejected.
        builder
            .HasKey(t => new {t.LicenseId, t.PlatformModuleVersionId});
        
        builder
            .Property(t => t.LicenseId)
            .IsRequired()
            .HasColumnName(Columns.LicenseId);
        
        builder
            .Property(t => t.PlatformModuleVersionId)
            .IsRequired()
            .HasColumnName(Columns.PlatformModuleVersionId);
        
        // IsDefault is mapped only as a column, and this mapping sets no limit on how many rows
        // for one license may have it set.
        builder
            .Property(t => t.IsDefault)
            .IsRequired()
            .HasColumnName(Columns.IsDefault);
        
        builder.AddAuditableProperties();
    }
    
    struct Columns
    {
        public const string LicenseId = "LicenseId";
        public const string PlatformModuleVersionId = "PlatformModuleVersionId";
        public const string IsDefault = "IsDefault";
    }
        
    struct Table
    {
        public const string Schema = "agency";
        public const string Name = "LicensePlatformModuleVersion";
    }
}
