using dalrimex.Agency.Core.Domain.Products;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Represents the Entity Type configuration for a product in the persistence layer.
/// </summary>
/// <typeparam name="TProduct">The type of the product that inherits from <see cref="IProduct"/>.</typeparam>
/// <remarks>
/// This class can be inherited for specialized product configurations.
/// </remarks>
public abstract class ProductConfiguration<TProduct> : IEntityTypeConfiguration<TProduct> where TProduct : class, IProduct
{
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Product";
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string Nature = "Nature";
        public const string Name = "Name";
        public const string Order = "Order";
    }

    /// <summary>
    /// Configures the entity of type <typeparamref name="TProduct"/> for the data context.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type.</param>
    /// <remarks>
    /// Configures the entity's schema, columns, and primary key.
    /// </remarks>
    public virtual void Configure(EntityTypeBuilder<TProduct> builder)
    {
        // Both the schema and the table name are fixed here, so a derived class that calls the
        // base Configure always lands in agency.Product.
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    /// <summary>
    /// Configures the properties for the entity of type <typeparamref name="TProduct"/>.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity's properties.</param>
    /// <remarks>
    /// This method configures properties such as <c>Nature</c>, <c>Name</c> and <c>Order</c>
    /// </remarks>
    protected void ConfigureEntity(EntityTypeBuilder<TProduct> builder)
    {
        builder.HasKey(t => t.Id);
        // Within one Nature, names are unique; the same Name may still appear under a different
        // Nature.
        builder.HasIndex(x => new { x.Nature, x.Name }).IsUnique();
        // Order is also unique per Nature, so two products of the same Nature cannot share a
        // position and reordering must avoid temporary duplicates.
        builder.HasIndex(x => new { x.Nature, x.Order }).IsUnique();

        builder.Property(t => t.Id).IsRequired().HasColumnName(Columns.Id).HasDefaultValueSql("uuid_generate_v4()");
        // Nature is stored as its enum name rather than its number, so renaming an enum member
        // breaks existing rows.
        builder.Property(t => t.Nature).IsRequired().HasColumnName(Columns.Nature).HasConversion<string>();
        builder.Property(t => t.Name).IsRequired().HasColumnName(Columns.Name);
        // Unlike the other entities, no audit columns are added for Product.
        builder.Property(t => t.Order).IsRequired().HasColumnName(Columns.Order);
    }
}
