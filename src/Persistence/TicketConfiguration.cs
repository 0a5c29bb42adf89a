/*
 * Maps a ticket entity type to the agency.Ticket table for Entity Framework Core. Configure sets
 * the table and then calls ConfigureEntity, which declares the key, column names, required flags
 * and database defaults and then adds the shared auditable properties. Derived configurations can
 * override Configure and still reuse ConfigureEntity.
 */
using dalrimex.Agency.Core.Domain.Tickets;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using dalrimex.Core.Extensions.Persistence;

namespace dalrimex.Agency.Core.Persistence;

public abstract class TicketConfiguration<TTicket> : IEntityTypeConfiguration<TTicket>
    where TTicket : class, ITicket
{
    public virtual void Configure(EntityTypeBuilder<TTicket> builder)
    {
        // An override of Configure that replaces this call should still call ConfigureEntity so
        // that the key and column mappings are applied.
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TTicket> builder)
    {
        builder.HasKey(t => t.Id);
        // When an insert supplies no Id, PostgreSQL fills it with uuid_generate_v4(), which comes
        // from the uuid-ossp extension.
        builder.Property(t => t.Id).IsRequired().HasDefaultValueSql("uuid_generate_v4()").HasColumnName(Columns.Id);
        builder.Property(t => t.OperationId).IsRequired().HasColumnName(Columns.OperationId);
        // ExternalReference and InvoiceId are not marked required, so their nullability follows
        // the property types.
        builder.Property(t => t.ExternalReference).HasColumnName(Columns.ExternalReference);
        builder.Property(t => t.InvoiceId).HasColumnName(Columns.InvoiceId);
        builder.Property(t => t.Title).IsRequired().HasColumnName(Columns.Title);
        builder.Property(t => t.TimeSpent).IsRequired().HasColumnName(Columns.TimeSpent);
        builder.Property(t => t.Category).IsRequired().HasColumnName(Columns.Category);
        builder.Property(t => t.Status).IsRequired().HasColumnName(Columns.Status);
        builder.Property(t => t.Priority).IsRequired().HasColumnName(Columns.Priority);
        builder.Property(t => t.CanBeInvoiced).IsRequired().HasColumnName(Columns.CanBeInvoiced);
        // When the insert carries no value, the database fills in the current UTC timestamp.
        builder.Property(t => t.ReportedAt).IsRequired().HasDefaultValueSql("now() at time zone 'utc'").HasColumnName(Columns.ReportedAt);
        builder.AddAuditableProperties();
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string OperationId = "OperationId";
        public const string ExternalReference = "ExternalReference";
        public const string InvoiceId = "InvoiceId";
        public const string Title = "Title";
        public const string TimeSpent = "TimeSpent";
        public const string Category = "Category";
        public const string Status = "Status";
        public const string Priority = "Priority";
        public const string CanBeInvoiced = "CanBeInvoiced";
        public const string ReportedAt = "ReportedAt";
    }

    /// <summary>
    /// Table is protected, unlike Columns, so derived configurations can use the table name and
    /// schema.
    /// </summary>
    protected struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Ticket";
    }
}
