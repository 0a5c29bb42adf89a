using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using dalrimex.Agency.Core.Domain.Modules;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Base mapping for module entities. Derived configurations can override Configure and reuse
/// ConfigureEntity for the shared columns and indexes.
/// </summary>
public abstract class ModuleConfiguration<TModule> : IEntityTypeConfiguration<TModule> where TModule : class, IModule
{
  public virtual void Configure(EntityTypeBuilder<TModule> builder)
  {
    builder.ToTable(Table.Name, Table.Schema);
    ConfigureEntity(builder);
  }

  /// <summary>
  /// Defines entity configuration methods, extended by parent configuration classes.
  /// </summary>
  /// <param name="builder">Entity type builder instance, provided by Entity Framework</param>
  /// <remarks>Primary or unique keys are not extended but replaced</remarks>
  protected void ConfigureEntity(EntityTypeBuilder<TModule> builder)
  {
    builder.HasKey(t => t.Id);
    builder.HasIndex(t => t.Key).IsUnique();

    // Each Type value may appear in only one module row, and within one product each Order value
    // may be used only once.
    builder.HasIndex(t => t.Type).IsUnique();
    builder.HasIndex(t => new { t.ProductId, t.Order }).IsUnique();

    // This needs to be case-sensitive, to match with column annotations in database
    builder.Property(t => t.Id).HasColumnName(Columns.Id).IsRequired().HasDefaultValueSql("uuid_generate_v4()");
    builder.Property(t => t.ProductId).HasColumnName(Columns.ProductId).IsRequired();
    // Type is stored as the enum member's name in text, so renaming a member stops existing rows
    // from matching it.
    builder.Property(t => t.Type).HasColumnName(Columns.Type).IsRequired().HasConversion<string>();
    builder.Property(t => t.Key).HasColumnName(Columns.Key).IsRequired();
    builder.Property(t => t.Name).HasColumnName(Columns.Name).IsRequired();
    builder.Property(t => t.Order).HasColumnName(Columns.Order).IsRequired();
    builder.Property(t => t.Icon).HasColumnName(Columns.Icon).IsRequired();
  }

  /// <summary>
  /// These names are the database column names. Changing one renames the mapped column.
  /// </summary>
  private struct Columns
  {
    public const string Id = "Id";
    public const string ProductId = "ProductId";
    public const string Type = "Type";
    public const string Key = "Key";
    public const string Name = "Name";
    public const string Order = "Order";
    public const string Icon = "Icon";
  }

  private struct Table
  {
    public const string Schema = "agency";
    public const string Name = "Module";
  }
}
