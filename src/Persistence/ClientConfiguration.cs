using dalrimex.Agency.Core.Configuration;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Core.Extensions.Persistence;
using dalrimex.Core.Interfaces.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.Text.RegularExpressions;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Base class for an entity type configuration.
/// </summary>
/// <typeparam name="TClient">The type of client.</typeparam>
public abstract class ClientConfiguration<TClient> : ClientConfiguration, IEntityTypeConfiguration<TClient>
    where TClient : class, IClient
{
    /// <inheritdoc />
    public virtual void Configure(EntityTypeBuilder<TClient> builder)
    {
        // The check constraint puts the KeyRegex pattern into the database, so keys written
        // outside this code must also be three or more upper case letters, digits, underscores or
        // hyphens. For example "AB_1" passes, while "ab1" and "AB" fail.
        builder
            .ToTable(Table.Name, Table.Schema, entity => entity.HasCheckConstraint(
                name: "chk_client_key",
                sql: $"\"Key\" ~ '{KeyRegex()}'"));

        // Subclasses that override Configure must still call ConfigureEntity, or the keys, columns
        // and audit fields are never mapped.
        ConfigureEntity(builder);
    }

    /// <summary>
    /// Config specific Core properties and relations of the configured entity type.
    /// </summary>
    /// <param name="builder">The builder to be used to configure the entity type.</param>
    protected void ConfigureEntity(EntityTypeBuilder<TClient> builder)
    {
        // Primary key
        builder.HasKey(t => t.Id);

        // Additional alternate key
        builder.HasIndex(t => t.Key)
            .IsUnique();

        // Id property
        builder.Property(t => t.Id)
            .HasColumnName(Columns.Id)
            .HasDefaultValueSql("uuid_generate_v4()")
            .IsRequired();

        // Key property
        builder.Property(t => t.Key)
            .HasColumnName(Columns.Key)
            .IsRequired();

        // ShortName property
        builder.Property(t => t.ShortName)
            .HasColumnName(Columns.ShortName)
            .IsRequired();

        // FullName property
        builder.Property(t => t.FullName)
            .HasColumnName(Columns.FullName)
            .IsRequired();

        // Credit Property
        builder.Property(t => t.Credit)
            .HasColumnName(Columns.Credit)
            .HasDefaultValue(0d)
            .HasPrecision(Constants.Credit.Precision, Constants.Credit.Scale)
            .IsRequired();

        // SalesManagerId Property
        builder.Property(t => t.SalesManagerId)
            .HasColumnName(Columns.SalesManagerId)
            .IsRequired();

        // LowCreditBalanceAlert Property
        builder.Property(t => t.LowCreditBalanceAlert)
            .HasColumnName(Columns.LowCreditBalanceAlert)
            .IsRequired();

        // BlockingThreshold Property
        builder.Property(t => t.BlockingThreshold)
            .HasColumnName(Columns.BlockingThreshold)
            .IsRequired();

        // ExternalReference Property
        builder.Property(t => t.ExternalReference)
            .HasColumnName(Columns.ExternalReference);

        // SupportTime Property
        builder.Property(t => t.SupportTime)
            .HasColumnName(Columns.SupportTime)
            .IsRequired();

        // SupportBlockingThreshold Property
        builder.Property(t => t.SupportBlockingThreshold)
            .HasColumnName(Columns.SupportBlockingThreshold)
            .IsRequired();

        // Audit columns come from the shared persistence extension and are added after the client
        // columns.
        builder.AddAuditableProperties();
    }

    /// <summary>
    /// Column names come from nameof, so renaming an interface property also renames its column and
    /// needs a migration.
    /// </summary>
    private struct Columns
    {
        public const string Id = nameof(IClient.Id);
        public const string Key = nameof(IClient.Key);
        public const string ShortName = nameof(IClient.ShortName);
        public const string FullName = nameof(IClient.FullName);
        public const string Credit = nameof(IClient.Credit);
        public const string SalesManagerId = nameof(IClient.SalesManagerId);
        public const string LowCreditBalanceAlert = nameof(IClient.LowCreditBalanceAlert);
        public const string BlockingThreshold = nameof(IClient.BlockingThreshold);
        /// <summary>
        /// ExternalReference takes its name from IExternalReference, so it does not change when
        /// IClient changes.
        /// </summary>
        public const string ExternalReference = nameof(IExternalReference.ExternalReference);
        public const string SupportTime = nameof(IClient.SupportTime);
        public const string SupportBlockingThreshold = nameof(IClient.SupportBlockingThreshold);
    }

    /// <summary>
    /// Base table.
    /// </summary>
    protected struct Table
    {
        /// <summary>
        /// This must match the schema given to the enum registration methods, which default to
        /// "agency".
        /// </summary>
        public const string Schema = "agency";
        public const string Name = "Client";
    }
}

/// <summary>
/// Base class for an entity type configuration.
/// </summary>
public abstract partial class ClientConfiguration
{
    /// <summary>
    /// Replace non allowed agency Key characters.
    /// </summary>
    [GeneratedRegex(@"[^a-zA-Z0-9_\-]", RegexOptions.Compiled)]
    public static partial Regex KeyReplaceRegex();

    /// <summary>
    /// Valid agency Key format
    /// </summary>
    [GeneratedRegex("^[A-Z0-9_-]{3,}$", RegexOptions.Compiled)]
    public static partial Regex KeyRegex();
}
