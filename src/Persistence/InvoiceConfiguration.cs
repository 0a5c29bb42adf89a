/*
 * Maps an invoice entity type to agency.Invoice with a database-generated Id key, a required
 * client id, a required and unique reference, and audit columns. Configure sets the table and then
 * ConfigureEntity maps the rest.
 */
using dalrimex.Agency.Core.Domain.Invoices;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class InvoiceConfiguration<TInvoice> : IEntityTypeConfiguration<TInvoice> 
    where TInvoice : 
    class, 
    IInvoice
{
    public virtual void Configure(EntityTypeBuilder<TInvoice> builder)
    {
        builder
            .ToTable(Table.Name, Table.Schema);
        
        ConfigureEntity(builder);
    }
    
    protected void ConfigureEntity(EntityTypeBuilder<TInvoice> builder)
    {
        builder
            .HasKey(t => t.Id);
        
        // Because of this unique index, saving a second invoice whose Reference already exists is
        // rejected by the database, and SaveChanges throws a DbUpdateException.
        builder
            .HasIndex(t => t.Reference)
            .IsUnique();
        
        builder
            .Property(t => t.Id)
            .IsRequired()
            .HasColumnName(Columns.Id)
            .HasDefaultValueSql("uuid_generate_v4()");
        
        builder
            .Property(t => t.ClientId)
            .IsRequired()
            .HasColumnName(Columns.ClientId);
        
        builder
            .Property(t => t.Reference)
            .IsRequired()
            .HasColumnName(Columns.Reference);
        
        builder.AddAuditableProperties();
    }

    /// <summary>
    /// Table is protected, unlike Columns, so derived configurations can reuse its schema and name.
    /// </summary>
    protected struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Invoice";
    }
    
    struct Columns
    {
        public const string Id = "Id";
        public const string ClientId = "ClientId";
        public const string Reference = "Reference";
    }
}
