/*
 * Maps operation entities to the "Operation" table in the "agency" schema for Entity Framework
 * Core, and offers two regular expressions for operation keys. Configure names the table, adds a
 * database check constraint on Key, then calls ConfigureEntity, which sets the primary key, a
 * unique index, column names, required flags, defaults and precision, then adds auditable
 * properties.
 */
using System;
using System.Text.RegularExpressions;
using dalrimex.Agency.Core.Configuration;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract partial class OperationConfiguration
{
  /// <summary>
  /// Matches any single character other than an ASCII letter, digit, underscore or hyphen, so
  /// Replace with this pattern can rewrite text into allowed key characters.
  /// </summary>
  [GeneratedRegex(@"[^a-zA-Z0-9_\-]", RegexOptions.Compiled)]
  public static partial Regex KeyReplaceRegex();
  /// <summary>
  /// Anchored to the whole string; with '*' an empty string matches, whereas the check constraint's
  /// '+' needs at least one character.
  /// </summary>
  [GeneratedRegex(@"^[a-zA-Z0-9_-]*$", RegexOptions.Compiled)]
  public static partial Regex KeyRegex();
}

public abstract class OperationConfiguration<TOperation> : OperationConfiguration, IEntityTypeConfiguration<TOperation> where TOperation : class, IOperation
{
  public virtual void Configure(EntityTypeBuilder<TOperation> builder)
  {
    builder.ToTable(Table.Name, Table.Schema, t =>
    {
      // PostgreSQL's '~' is a case-sensitive regex match; the C# escape "\\-" becomes "\-" in the
      // SQL text.
      t.HasCheckConstraint("chk_operation_key", $"\"Key\" ~ '^[a-zA-Z0-9_\\-]+$'");
    });
    ConfigureEntity(builder);
  }

  /// <summary>
  /// Defines entity configuration methods, extended by parent configuration classes.
  /// </summary>
  /// <param name="builder">Entity type builder instance, provided by Entity Framework</param>
  /// <remarks>Primary or unique keys are not extended but replaced</remarks>
  protected void ConfigureEntity(EntityTypeBuilder<TOperation> builder)
  {
    builder.HasKey(t => t.Id);
    // Keys are unique per client, so two clients may use the same key.
    builder.HasIndex(t => new { t.ClientId, t.Key }).IsUnique();

    // This needs to be case-sensitive, to match with column annotations in database
    builder.Property(t => t.Id).HasColumnName(Columns.Id).IsRequired().HasDefaultValueSql("uuid_generate_v4()");
    builder.Property(t => t.Key).HasColumnName(Columns.Key).IsRequired();
    builder.Property(t => t.Reference).HasColumnName(Columns.Reference).IsRequired();
    builder.Property(t => t.Name).HasColumnName(Columns.Name).IsRequired();
    builder.Property(t => t.ClientId).HasColumnName(Columns.ClientId).IsRequired();
    builder.Property(t => t.Culture).HasColumnName(Columns.Culture).IsRequired().HasDefaultValue("en-GB");
    builder.Property(t => t.TimeZone).HasColumnName(Columns.TimeZone).IsRequired().HasDefaultValue(TimeZoneInfo.Utc.Id);
    builder.Property(t => t.Domain).HasColumnName(Columns.Domain);
    builder.Property(t => t.ArchivalDate).HasColumnName(Columns.ArchivalDate);
    // Precision and scale come from shared constants.
    builder.Property(t => t.CreditUsed).HasColumnName(Columns.CreditUsed).IsRequired().HasDefaultValue(0.00).HasPrecision(Constants.Credit.Precision, Constants.Credit.Scale);
    builder.Property(t => t.SupportTimeUsed).HasColumnName(Columns.SupportTimeUsed).IsRequired().HasDefaultValue(0);
    builder.Property(t => t.ExternalReference).HasColumnName(Columns.ExternalReference);

    builder.AddAuditableProperties();
  }

  private struct Columns
  {
    public const string Id = "Id";
    public const string Key = "Key";
    public const string Reference = "Reference";
    public const string Name = "Name";
    public const string ClientId = "ClientId";
    public const string Culture = "Culture";
    public const string TimeZone = "TimeZone";
    public const string Domain = "Domain";
    public const string ArchivalDate = "ArchivalDate";
    public const string CreditUsed = "CreditUsed";
    public const string SupportTimeUsed = "SupportTimeUsed";
    public const string ExternalReference = "ExternalReference";
  }

  /// <summary>
  /// Internal rather than private, so other code in this assembly can reach the table name and
  /// schema.
  /// </summary>
  internal struct Table
  {
    public const string Schema = "agency";
    public const string Name = "Operation";
  }
}
