/*
 * Maps an event entity type onto agency.Operation, the same table CommunityConfiguration targets.
 * The start and end dates are required, and the community, place, city, country and
 * reference-event columns are optional. Configure sets the table and then ConfigureEntity maps the
 * columns. Unlike the contract, invoice and license mappings, no audit columns are added.
 */
using dalrimex.Agency.Core.Domain.Operations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace dalrimex.Agency.Core.Persistence;

public abstract class EventConfiguration<TEvent> : IEntityTypeConfiguration<TEvent> 
    where TEvent : 
    class, 
    IEvent
{
    public virtual void Configure(EntityTypeBuilder<TEvent> builder)
    {
        builder
            .ToTable(Table.Name, Table.Schema);
        
        ConfigureEntity(builder);
    }
    
    protected void ConfigureEntity(EntityTypeBuilder<TEvent> builder)
    {
        builder
            .Property(t => t.StartDate)
            .IsRequired()
            .HasColumnName(Columns.StartDate);
        
        builder
            .Property(t => t.EndDate)
            .IsRequired()
            .HasColumnName(Columns.EndDate);
        
        // This column and the four after it lack IsRequired, so their nullability follows the CLR
        // property types on TEvent.
        builder
            .Property(t => t.CommunityId)
            .HasColumnName(Columns.CommunityId);
        
        builder
            .Property(t => t.Place)
            .HasColumnName(Columns.Place);
        
        builder
            .Property(t => t.City)
            .HasColumnName(Columns.City);
        
        builder
            .Property(t => t.Country)
            .HasColumnName(Columns.Country);
        
        builder
            .Property(t => t.ReferenceEventId)
            .HasColumnName(Columns.ReferenceEventId);
    }
    
    struct Columns
    {
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
        public const string CommunityId = "CommunityId";
        public const string Place = "Place";
        public const string City = "City";
        public const string Country = "Country";
        public const string ReferenceEventId = "ReferenceEventId";
    }
        
    /// <summary>
    /// This is the same schema and table as CommunityConfiguration, so both entity types are stored
    /// in one table.
    /// </summary>
    struct Table
    {
        public const string Schema = "agency";
        public const string Name = "Operation";
    }
}
