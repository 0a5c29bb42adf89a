/*
 * Maps a community entity type to the agency.Operation table, the same table EventConfiguration
 * targets; derived classes that override Configure without calling the base lose this table
 * mapping.
 */
using dalrimex.Agency.Core.Domain.Operations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class CommunityConfiguration<TCommunity> : IEntityTypeConfiguration<TCommunity>
    where TCommunity :
    class,
    ICommunity
{
    public virtual void Configure(EntityTypeBuilder<TCommunity> builder)
    {
        builder.ToTable(Table.Name, Table.Schema);
    }

    struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Operation";
    }
}
