using dalrimex.Agency.Core.Domain.Platforms;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Represents the Entity Type configuration for a platform in the persistence layer.
/// </summary>
/// <typeparam name="TPlatform">The type of the platform that inherits from <see cref="IPlatform"/>.</typeparam>
/// <remarks>
/// This class can be inherited for specialized platform configurations.
/// </remarks>
public abstract class PlatformConfiguration<TPlatform> : IEntityTypeConfiguration<TPlatform> where TPlatform : class, IPlatform
{
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Platform";
    }

    private struct Columns
    {
        public const string Id = "Id";
        public const string Key = "Key";
        public const string Name = "Name";
    }

    /// <summary>
    /// Configures the entity of type <typeparamref name="TPlatform"/> for the data context.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type.</param>
    /// <remarks>
    /// Configures the entity's schema, columns, and primary key.
    /// </remarks>
    public virtual void Configure(EntityTypeBuilder<TPlatform> builder)
    {
        // Both the schema and the table name are fixed here, so a derived class that calls the
        // base Configure always lands in agency.Platform.
        builder.ToTable(Table.Name, Table.Schema);

        // Derived classes that override Configure should still call ConfigureEntity, or the key,
        // unique index and audit columns are lost.
        ConfigureEntity(builder);
    }

    /// <summary>
    /// Configures the properties for the entity of type <typeparamref name="TPlatform"/>.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity's properties.</param>
    /// <remarks>
    /// This method configures properties such as <c>Key</c>, <c>Name</c> and sets default values for auditable properties.
    /// </remarks>
    protected void ConfigureEntity(EntityTypeBuilder<TPlatform> builder)
    {
        builder.HasKey(t => t.Id);

        // Two platforms can never share a Key; inserting a duplicate fails at the database, not in
        // EF Core.
        builder.HasIndex(x => x.Key).IsUnique();

        // The database generates the identifier, so uuid_generate_v4 must be available in the
        // target PostgreSQL database.
        builder.Property(t => t.Id).IsRequired().HasColumnName(Columns.Id).HasDefaultValueSql("uuid_generate_v4()");
        builder.Property(t => t.Key).IsRequired().HasColumnName(Columns.Key);
        builder.Property(t => t.Name).IsRequired().HasColumnName(Columns.Name);

        // Audit columns are added after the mapped properties, so every Platform row carries them.
        builder.AddAuditableProperties();
    }
}
