/*
 * Maps a transaction entity type to the agency.Transaction table in the same way as the ticket
 * configuration. Configure sets the table, and ConfigureEntity declares the key, column names,
 * required flags and defaults before adding the auditable properties. Derived configurations can
 * override Configure and reuse ConfigureEntity.
 */
using dalrimex.Agency.Core.Configuration;
using dalrimex.Agency.Core.Domain.Transactions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using dalrimex.Core.Extensions.Persistence;

namespace dalrimex.Agency.Core.Persistence;

public abstract class TransactionConfiguration<TTransaction> : IEntityTypeConfiguration<TTransaction>
    where TTransaction : class, ITransaction
{
    public virtual void Configure(EntityTypeBuilder<TTransaction> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TTransaction> builder)
    {
        builder.HasKey(t => t.Id);
        builder.Property(t => t.Id).IsRequired().HasDefaultValueSql("uuid_generate_v4()").HasColumnName(Columns.Id);
        builder.Property(t => t.ClientId).IsRequired().HasColumnName(Columns.ClientId);
        // OperationId and PlatformModuleVersionId are not marked required, so a transaction can
        // lack them wherever the property types allow null.
        builder.Property(t => t.OperationId).HasColumnName(Columns.OperationId);
        builder.Property(t => t.PlatformModuleVersionId).HasColumnName(Columns.PlatformModuleVersionId);
        builder.Property(t => t.Type).IsRequired().HasColumnName(Columns.Type);
        // Precision and scale come from shared credit constants. Changing them alters the decimal
        // column type and needs a schema migration.
        builder.Property(t => t.CreditAmount).IsRequired().HasPrecision(Constants.Credit.Precision, Constants.Credit.Scale).HasColumnName(Columns.CreditAmount);
        builder.Property(t => t.Description).HasColumnName(Columns.Description);
        builder.AddAuditableProperties();
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string ClientId = "ClientId";
        public const string OperationId = "OperationId";
        public const string PlatformModuleVersionId = "PlatformModuleVersionId";
        public const string Type = "Type";
        public const string CreditAmount = "CreditAmount";
        public const string Description = "Description";
    }

    /// <summary>
    /// Table is private here, unlike in the ticket configuration, so derived classes cannot read
    /// the table name or schema.
    /// </summary>
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Transaction";
    }
}
