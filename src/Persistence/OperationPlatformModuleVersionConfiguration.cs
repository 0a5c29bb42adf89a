using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Maps the link rows between operations and platform module versions.
/// </summary>
public abstract class OperationPlatformModuleVersionConfiguration<TOperationPlatformModuleVersion> : IEntityTypeConfiguration<TOperationPlatformModuleVersion> where TOperationPlatformModuleVersion : class, IOperationPlatformModuleVersion
{
  public virtual void Configure(EntityTypeBuilder<TOperationPlatformModuleVersion> builder)
  {
    builder.ToTable(Table.Name, Table.Schema);
    ConfigureEntity(builder);
  }

  /// <summary>
  /// Defines entity configuration methods, extended by parent configuration classes.
  /// </summary>
  /// <param name="builder">Entity type builder instance, provided by Entity Framework</param>
  /// <remarks>Primary or unique keys are not extended but replaced</remarks>
  protected void ConfigureEntity(EntityTypeBuilder<TOperationPlatformModuleVersion> builder)
  {
    // The composite key lets an operation link to a given module version at most once. Both ids
    // come from the linked rows, so neither has a generated default.
    builder.HasKey(t => new { t.OperationId, t.PlatformModuleVersionId });

    // This needs to be case-sensitive, to match with column annotations in database
    builder.Property(t => t.OperationId).HasColumnName(Columns.OperationId).IsRequired();
    builder.Property(t => t.PlatformModuleVersionId).HasColumnName(Columns.PlatformModuleVersionId).IsRequired();
    builder.Property(t => t.Mode).HasColumnName(Columns.Mode).IsRequired();
    // Configuration and ReplicationConfiguration are optional and stored as PostgreSQL jsonb, so
    // any value written must be valid JSON.
    builder.Property(t => t.Configuration).HasColumnName(Columns.Configuration).HasColumnType("jsonb");
    builder.Property(t => t.ReplicationConfiguration).HasColumnName(Columns.ReplicationConfiguration).HasColumnType("jsonb");

    // Adds the same shared audit columns used by operations.
    builder.AddAuditableProperties();
  }

  private struct Columns
  {
    public const string OperationId = "OperationId";
    public const string PlatformModuleVersionId = "PlatformModuleVersionId";
    public const string Mode = "Mode";
    public const string Configuration = "Configuration";
    public const string ReplicationConfiguration = "ReplicationConfiguration";
  }

  private struct Table
  {
    public const string Schema = "agency";
    public const string Name = "OperationPlatformModuleVersion";
  }
}
