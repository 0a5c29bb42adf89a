/*
 * Gives each test an agency schema of its own. AgencyDbContext applies one configuration per
 * entity class and maps Operation's subtypes by Nature. Database.Create derives a database name
 * from the test's name, drops and recreates that database, and reloads the data source's types
 * before it hands back the context. Tests call Create first and work only through the context it
 * returns.
 */
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Persistence;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The caller's context: one derived configuration for each configuration of the library.</summary>
public class AgencyDbContext(DbContextOptions<AgencyDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.HasPostgresExtension("uuid-ossp");
        modelBuilder.ApplyConfiguration(new ClientConfig());
        modelBuilder.ApplyConfiguration(new ClientPlatformConfig());
        modelBuilder.ApplyConfiguration(new ContractConfig());
        modelBuilder.ApplyConfiguration(new InvoiceConfig());
        modelBuilder.ApplyConfiguration(new LicenseConfig());
        modelBuilder.ApplyConfiguration(new LicensePlatformModuleVersionConfig());
        modelBuilder.ApplyConfiguration(new ModuleConfig());
        modelBuilder.ApplyConfiguration(new OperationConfig());
        modelBuilder.ApplyConfiguration(new EventConfig());
        modelBuilder.ApplyConfiguration(new ProjectConfig());
        modelBuilder.ApplyConfiguration(new CommunityConfig());
        modelBuilder.ApplyConfiguration(new OperationPlatformModuleVersionConfig());
        modelBuilder.ApplyConfiguration(new PlatformConfig());
        modelBuilder.ApplyConfiguration(new PlatformModuleVersionConfig());
        modelBuilder.ApplyConfiguration(new PlatformModuleVersionSettingConfig());
        modelBuilder.ApplyConfiguration(new ProductConfig());
        modelBuilder.ApplyConfiguration(new SupportTransactionConfig());
        modelBuilder.ApplyConfiguration(new TicketConfig());
        modelBuilder.ApplyConfiguration(new TransactionConfig());
        // The Nature column picks the subtype: a Community that is saved gets Nature.Community,
        // and reading Set<Operation> gives back Event, Community or Project instances by that
        // value.
        modelBuilder.Entity<Operation>().HasDiscriminator(o => o.Nature)
            .HasValue<Event>(Nature.Event).HasValue<Community>(Nature.Community).HasValue<Project>(Nature.Project);
    }

    /// <summary>
    /// Each nested class closes a generic configuration of the library over a test entity, because
    /// ApplyConfiguration needs a concrete IEntityTypeConfiguration instance.
    /// </summary>
    class ClientConfig : ClientConfiguration<Client>;
    class ClientPlatformConfig : ClientPlatformConfiguration<ClientPlatform>;
    class ContractConfig : ContractConfiguration<Contract>;
    class InvoiceConfig : InvoiceConfiguration<Invoice>;
    class LicenseConfig : LicenseConfiguration<License>;
    class LicensePlatformModuleVersionConfig : LicensePlatformModuleVersionConfiguration<LicensePlatformModuleVersion>;
    class ModuleConfig : ModuleConfiguration<Module>;
    class OperationConfig : OperationConfiguration<Operation>;
    class EventConfig : EventConfiguration<Event>;
    class ProjectConfig : ProjectConfiguration<Project>;
    class CommunityConfig : CommunityConfiguration<Community>;
    class OperationPlatformModuleVersionConfig : OperationPlatformModuleVersionConfiguration<OperationPlatformModuleVersion>;
    class PlatformConfig : PlatformConfiguration<Platform>;
    class PlatformModuleVersionConfig : PlatformModuleVersionConfiguration<PlatformModuleVersion>;
    /// <summary>
    /// The setting entity implements IPlatformModuleVersionConfiguration, so it takes that
    /// interface's configuration.
    /// </summary>
    class PlatformModuleVersionSettingConfig : PlatformModuleVersionConfigurationConfiguration<PlatformModuleVersionSetting>;
    class ProductConfig : ProductConfiguration<Product>;
    class SupportTransactionConfig : SupportTransactionConfiguration<SupportTransaction>;
    class TicketConfig : TicketConfiguration<Ticket>;
    class TransactionConfig : TransactionConfiguration<Transaction>;
}

/// <summary>A database of the test's own on the PostgreSQL named by AGENCY_DB.</summary>
public static class Database
{
    /// <summary>
    /// A fixed UTC instant, so that values written and read back compare equal whatever the clock
    /// says.
    /// </summary>
    public static readonly DateTime Now = new(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);

    public static NpgsqlDataSource DataSource(string name)
    {
        // The server comes from AGENCY_DB, but the database name is replaced: Create("lookups")
        // works on agency_lookups. Tests on one server therefore never share rows.
        var connection = new NpgsqlConnectionStringBuilder(Environment.GetEnvironmentVariable("AGENCY_DB")
            ?? throw new InvalidOperationException("AGENCY_DB is not set: run the tests through scripts/with-postgres.sh"))
        { Database = "agency_" + name };
        var builder = new NpgsqlDataSourceBuilder(connection.ConnectionString);
        builder.RegisterAgencyEnums();
        return builder.Build();
    }

    /// <summary>
    /// Use this together with DataSource, so that the enum mapping on the EF side matches the one
    /// registered on the data source.
    /// </summary>
    public static void Use(DbContextOptionsBuilder options, NpgsqlDataSource dataSource)
        => options.UseNpgsql(dataSource, o => o.MapAgencyEnums());

    /// <summary>A context on a fresh database holding the agency schema.</summary>
    public static AgencyDbContext Create(string name)
    {
        var options = new DbContextOptionsBuilder<AgencyDbContext>();
        var dataSource = DataSource(name);
        Use(options, dataSource);
        var db = new AgencyDbContext(options.Options);
        // The drop comes first, so rows left by an earlier run are gone and each test starts
        // empty.
        db.Database.EnsureDeleted();
        db.Database.EnsureCreated();
        // The enum types are new: the data source loads them again.
        using var connection = dataSource.OpenConnection();
        // This has to come after EnsureCreated. Before it, the data source has no knowledge of the
        // types the schema has just created.
        connection.ReloadTypes();
        return db;
    }
}
