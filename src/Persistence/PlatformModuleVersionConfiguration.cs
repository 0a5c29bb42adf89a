using dalrimex.Agency.Core.Domain.PlatformModuleVersions;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Provides the entity type configuration for the <see cref="TPlatformModuleVersion"/> entity in the persistence layer.
/// </summary>
/// <typeparam name="TPlatformModuleVersion">The type of the platform module version that inherits from <see cref="IPlatformModuleVersion"/>.</typeparam>
/// <remarks>
/// This class can be derived to provide configurations for specific implementations of <see cref="IPlatformModuleVersion"/>.
/// </remarks>
public abstract class PlatformModuleVersionConfiguration<TPlatformModuleVersion> : IEntityTypeConfiguration<TPlatformModuleVersion>
    where TPlatformModuleVersion : class, IPlatformModuleVersion
{
    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "PlatformModuleVersion";
    }

    private struct Columns
    {
        public const string Id = "Id";

        public const string PlatformId = "PlatformId";

        public const string ModuleId = "ModuleId";
        public const string Version = "Version";
        public const string ActivationCost = "ActivationCost";
    }

    /// <summary>
    /// Configures the entity of type <see cref="TPlatformModuleVersion"/> for the data context.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type.</param>
    /// <remarks>
    /// Configures the entity's schema, columns, and primary key.
    /// </remarks>
    public virtual void Configure(EntityTypeBuilder<TPlatformModuleVersion> builder)
    {
        // Both the schema and the table name are fixed here, so a derived class that calls the
        // base Configure always lands in agency.PlatformModuleVersion.
        builder.ToTable(Table.Name, Table.Schema);

        ConfigureEntity(builder);
    }

    /// <summary>
    /// Configures the properties for the entity of type <see cref="TPlatformModuleVersion"/>.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity's properties.</param>
    /// <remarks>
    /// This method configures properties such as <c>PlatformId</c>, <c>ModuleId</c>, <c>Version</c> and <c>ActivationCost</c>
    /// and sets default values for auditable properties.
    /// </remarks>
    protected void ConfigureEntity(EntityTypeBuilder<TPlatformModuleVersion> builder)
    {
        // The surrogate Id is the key, while the unique index below carries the business identity.
        builder.HasKey(t => t.Id);

        // A platform may list a module only once per version, for example one row for PlatformId
        // P, ModuleId M, Version 2, and a second insert with the same three values is rejected.
        builder.HasIndex(x => new { x.PlatformId, x.ModuleId, x.Version }).IsUnique();

        // Id is filled by the database when the row is inserted, which requires uuid_generate_v4
        // to exist in that database.
        builder.Property(t => t.Id).IsRequired().HasColumnName(Columns.Id).HasDefaultValueSql("uuid_generate_v4()");

        builder.Property(t => t.PlatformId).IsRequired().HasColumnName(Columns.PlatformId);

        builder.Property(t => t.ModuleId).IsRequired().HasColumnName(Columns.ModuleId);
        builder.Property(t => t.Version).IsRequired().HasColumnName(Columns.Version);
        // ActivationCost is marked required, so a row cannot be saved without it.
        builder.Property(t => t.ActivationCost).IsRequired().HasColumnName(Columns.ActivationCost);

        // Adds the same audit columns as the other mapped entities.
        builder.AddAuditableProperties();
    }
}
