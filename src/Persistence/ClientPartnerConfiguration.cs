/*
 * Maps a client-partner link onto the agency.ClientPartner table in Entity Framework Core, for any
 * entity type that implements IClientPartner. Configure names the table and then calls
 * ConfigureEntity, which sets the key and columns. A subclass that overrides Configure can call
 * ConfigureEntity to keep that mapping.
 */
using dalrimex.Agency.Core.Domain.ClientPartners;
using dalrimex.Core.Extensions.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class ClientPartnerConfiguration<TClientPartner> : IEntityTypeConfiguration<TClientPartner>
    where TClientPartner : class, IClientPartner
{
    public virtual void Configure(EntityTypeBuilder<TClientPartner> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
        ConfigureEntity(builder);
    }

    protected void ConfigureEntity(EntityTypeBuilder<TClientPartner> builder)
    {
        // The composite primary key lets each client and partner pair be stored only once, so a
        // duplicate link breaks the key.
        builder.HasKey(t => new { t.ClientId, t.PartnerId });

        builder.Property(t => t.ClientId).HasColumnName(Columns.ClientId).IsRequired();
        builder.Property(t => t.PartnerId).HasColumnName(Columns.PartnerId).IsRequired();

        // Runs after the key and column setup and applies the shared auditable-property mapping
        // from the persistence extensions.
        builder.AddAuditableProperties();
    }

    private struct Table
    {
        public const string Schema = "agency";
        public const string Name = "ClientPartner";
    }

    private struct Columns
    {
        public const string ClientId = "ClientId";
        public const string PartnerId = "PartnerId";
    }
}
