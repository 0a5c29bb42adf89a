/*
 * Maps a license entity type to agency.License with a database-generated Id key, a required
 * contract id, an optional operation id and audit columns. Configure sets the table and then hands
 * the column mapping to ConfigureEntity.
 */
using dalrimex.Agency.Core.Domain.Licenses;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class LicenseConfiguration<TLicense> : IEntityTypeConfiguration<TLicense> 
    where TLicense : 
    class, 
    ILicense
{
    public virtual void Configure(EntityTypeBuilder<TLicense> builder)
    {
        builder
            .ToTable(Table.Name, Table.Schema);
        
        ConfigureEntity(builder);
    }
    
    protected void ConfigureEntity(EntityTypeBuilder<TLicense> builder)
    {
        builder
            .HasKey(t => t.Id);
        
        builder
            .Property(t => t.Id)
            .IsRequired()
            .HasColumnName(Columns.Id)
            .HasDefaultValueSql("uuid_generate_v4()");
        
        builder
            .Property(t => t.ContractId)
            .IsRequired()
            .HasColumnName(Columns.ContractId);
        
        // OperationId has no IsRequired, so it is nullable when its property type allows null.
        // Only the column is mapped here, and no relationship to an operation is declared.
        builder
            .Property(t => t.OperationId)
            .HasColumnName(Columns.OperationId);
        
        builder.AddAuditableProperties();
    }
    struct Columns
    {
        public const string Id = "Id";
        public const string ContractId = "ContractId";
        public const string OperationId = "OperationId";
    }
        
    struct Table
    {
        public const string Schema = "agency";
        public const string Name = "License";
    }
}
