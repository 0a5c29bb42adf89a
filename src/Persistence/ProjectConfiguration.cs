using dalrimex.Agency.Core.Domain.Operations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Represents the Entity Type configuration for a project for the persistence layer.
/// </summary>
/// <typeparam name="TProject">The type of the project that inherits from <see cref="IProject"/>.</typeparam>
/// <remarks>
/// This class can be inherited for specialized project configurations.
/// </remarks>
public abstract class ProjectConfiguration<TProject> : IEntityTypeConfiguration<TProject> where TProject : class, IProject
{
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Operation";
    }

    private struct Columns
    {
        public const string IconUrl = "IconUrl";
        public const string CanBugBeInvoiced = "CanBugBeInvoiced";
    }

    /// <summary>
    /// Configures the entity of type <typeparamref name="TProject"/> for the data context.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type.</param>
    /// <remarks>
    /// Configures the entity's schema, columns, and primary key.
    /// </remarks>
    public virtual void Configure(EntityTypeBuilder<TProject> builder)
    {
        // The table is named Operation rather than Project, so this entity shares the
        // agency.Operation table.
        builder.ToTable(Table.Name, Table.Schema);

        ConfigureEntity(builder);
    }

    /// <summary>
    /// Configures the properties for the entity of type <typeparamref name="TProject"/>.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity's properties.</param>
    /// <remarks>
    /// This method configures the <c>IconUrl</c> and <c>CanBugBeInvoiced</c> properties.
    /// </remarks>
    protected void ConfigureEntity(EntityTypeBuilder<TProject> builder)
    {
        // Only the two project-specific columns are mapped here; no key, index or audit columns
        // are set.
        builder.Property(t => t.IconUrl).HasColumnName(Columns.IconUrl);
        // IconUrl is left optional while CanBugBeInvoiced is required.
        builder.Property(t => t.CanBugBeInvoiced).IsRequired().HasColumnName(Columns.CanBugBeInvoiced);
    }
}
