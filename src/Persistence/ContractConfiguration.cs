/*
 * Maps a contract entity type to agency.Contract with a database-generated Id key, required name,
 * client, service level and date columns, and audit columns. Configure sets the table and then
 * calls ConfigureEntity. A subclass that overrides Configure can call ConfigureEntity itself to
 * reuse the column mapping.
 */
using dalrimex.Agency.Core.Domain.Contracts;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class ContractConfiguration<TContract> : IEntityTypeConfiguration<TContract> 
    where TContract : 
    class, 
    IContract
{
    public virtual void Configure(EntityTypeBuilder<TContract> builder)
    {
        builder
            .ToTable(Table.Name, Table.Schema);
        
        ConfigureEntity(builder);
    }
    
    protected void ConfigureEntity(EntityTypeBuilder<TContract> builder)
    {
        builder
            .HasKey(t => t.Id);
        
        // The default uuid_generate_v4() is a PostgreSQL function from the uuid-ossp extension, so
        // that extension must be installed in the target database.
        builder
            .Property(t => t.Id)
            .IsRequired()
            .HasColumnName(Columns.Id)
            .HasDefaultValueSql("uuid_generate_v4()");
        
        builder
            .Property(t => t.Name)
            .IsRequired()
            .HasColumnName(Columns.Name);
        
        builder
            .Property(t => t.ClientId)
            .IsRequired()
            .HasColumnName(Columns.ClientId);
        
        builder
            .Property(t => t.ServiceLevel)
            .IsRequired()
            .HasColumnName(Columns.ServiceLevel);
        
        builder
            .Property(t => t.StartDate)
            .IsRequired()
            .HasColumnName(Columns.StartDate);
        
        builder
            .Property(t => t.EndDate)
            .IsRequired()
            .HasColumnName(Columns.EndDate);

        // Adds the shared auditable columns from dalrimex.Core.Extensions.Persistence after the
        // entity's own columns.
        builder.AddAuditableProperties();
    }
    struct Columns
    {
        public const string Id = "Id";
        public const string Name = "Name";
        public const string ClientId = "ClientId";
        public const string ServiceLevel = "ServiceLevel";
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
    }
        
    struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Contract";
    }
}
