using dalrimex.Agency.Core.Domain.ClientPlatforms;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

/// <summary>
/// Base class for an entity type configuration.
/// </summary>
/// <typeparam name="TClientPlatform">The type of client platform.</typeparam>
public abstract class ClientPlatformConfiguration<TClientPlatform> : IEntityTypeConfiguration<TClientPlatform>
	where TClientPlatform : class, IClientPlatform
{
	/// <inheritdoc />
	public virtual void Configure(EntityTypeBuilder<TClientPlatform> builder)
	{
		// Unlike the client table, this table has no check constraint and uses only the composite
		// key below.
		builder.ToTable(Table.Name, Table.Schema);

		ConfigureEntity(builder);
	}

	/// <summary>
	/// Config specific Core properties and relations of the configured entity type.
	/// </summary>
	/// <param name="builder">The builder to be used to configure the entity type.</param>
	protected void ConfigureEntity(EntityTypeBuilder<TClientPlatform> builder)
	{
		// Primary key
		builder.HasKey(t => new { t.ClientId, t.PlatformId });

		// ClientId property
		builder.Property(t => t.ClientId)
			.HasColumnName(Columns.ClientId)
			.IsRequired();

		// PlatformId Property
		builder.Property(t => t.PlatformId)
			.HasColumnName(Columns.PlatformId)
			.IsRequired();

		// The audit fields are shared with the client table through the same extension.
		builder.AddAuditableProperties();
	}

	private struct Columns
	{
		/// <summary>
		/// Both columns are required and together make up the primary key, so each client and
		/// platform pair can appear only once.
		/// </summary>
		public const string ClientId = nameof(IClientPlatform.ClientId);
		public const string PlatformId = nameof(IClientPlatform.PlatformId);
	}

	private struct Table
	{
		public const string Schema = "agency";
		public const string Name = "ClientPlatform";
}
}
