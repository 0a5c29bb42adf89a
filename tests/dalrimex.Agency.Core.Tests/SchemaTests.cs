/*
 * Creates the agency schema on a fresh database, saves one row of each entity kind, and reads them
 * back after clearing the change tracker. This shows that each mapping, inheritance and enum
 * round-trips. A raw Npgsql query then checks that the enum column has the PostgreSQL enum type.
 * The second test shows that the database itself rejects a bad client key and a duplicate one, by
 * reading the SQLSTATE off the inner `PostgresException`.
 */
using dalrimex.Agency.Core.Domain.Contracts;
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Domain.PlatformModuleVersionConfigurations;
using dalrimex.Agency.Core.Domain.SupportTransactions;
using dalrimex.Agency.Core.Domain.Tickets;
using dalrimex.Agency.Core.Domain.Transactions;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The agency schema from the configurations, the enums as PostgreSQL enum types.</summary>
public class SchemaTests
{
    [Fact]
    public async Task Creates_the_schema_and_reads_back_a_row_of_each_kind()
    {
        await using var db = Database.Create("schema");
        var client = new Client { Key = "ACME", ShortName = "Acme", FullName = "Acme Ltd", Credit = 12.5 };
        db.Add(client);
        // The client is saved on its own first; its `Id` then serves as `ClientId` for the rows
        // below.
        await db.SaveChangesAsync();
        // One platform id and one version id are shared, so the rows that refer to the same
        // platform or version agree.
        var ids = new { client.Id, Platform = Guid.NewGuid(), Version = Guid.NewGuid() };
        var gala = new Event { Key = "GALA", Reference = "R1", Name = "Gala", ClientId = client.Id, StartDate = Database.Now, EndDate = Database.Now.AddDays(1), City = "Lyon" };
        db.AddRange(gala,
            new Project { Key = "SITE", Reference = "R2", Name = "Site", ClientId = client.Id, IconUrl = "i.png", CanBugBeInvoiced = true },
            new Community { Key = "CLUB", Reference = "R3", Name = "Club", ClientId = client.Id },
            new ClientPlatform { ClientId = client.Id, PlatformId = ids.Platform },
            new Contract { Name = "C", ClientId = client.Id, ServiceLevel = ClientServiceLevel.Premium, StartDate = Database.Now, EndDate = Database.Now },
            new Invoice { ClientId = client.Id, Reference = "INV-1" },
            new License { ContractId = Guid.NewGuid() },
            new LicensePlatformModuleVersion { LicenseId = Guid.NewGuid(), PlatformModuleVersionId = ids.Version, IsDefault = true },
            new Module { ProductId = Guid.NewGuid(), Type = ModuleType.Badges, Key = "BADGES", Name = "Badges", Icon = "b" },
            new OperationPlatformModuleVersion { OperationId = Guid.NewGuid(), PlatformModuleVersionId = ids.Version, Mode = ModuleMode.Standard, Configuration = "{\"a\": 1}" },
            new Platform { Key = "K4ACCESS", Name = "Access" },
            new PlatformModuleVersion { PlatformId = ids.Platform, ModuleId = Guid.NewGuid(), Version = "2", ActivationCost = 3 },
            new PlatformModuleVersionSetting { PlatformModuleVersionId = ids.Version, Type = PlatformModuleVersionConfigurationType.Replication },
            new Product { Nature = Nature.Project, Name = "Web", Order = 1 },
            new SupportTransaction { ClientId = client.Id, Type = SupportTransactionType.Invoicing, Time = 30 },
            new Ticket { OperationId = Guid.NewGuid(), Title = "Bug", Category = TicketCategory.Problem, Status = TicketStatus.GoIntoProduction, Priority = TicketPriority.Low, ReportedAt = Database.Now },
            new Transaction { ClientId = client.Id, Type = TransactionType.RightOfUse, CreditAmount = 7.5 });
        await db.SaveChangesAsync();
        // Clearing the tracker makes the reads below come from the database, not from the
        // instances just saved.
        db.ChangeTracker.Clear();

        Assert.Equal(12.5, (await db.Set<Client>().SingleAsync()).Credit);
        // Community, Event and Project are all read through the `Operation` set; ordering by key
        // gives CLUB, GALA, SITE, each read back as its own type.
        var operations = await db.Set<Operation>().OrderBy(o => o.Key).ToListAsync();
        Assert.Equal(["CLUB", "GALA", "SITE"], operations.Select(o => o.Key));
        Assert.IsType<Community>(operations[0]);
        var readGala = Assert.IsType<Event>(operations[1]);
        // `Culture` was never set on `gala`, yet it reads back as "en-GB", a value the row gets
        // without the test giving it.
        Assert.Equal((Nature.Event, Database.Now, "Lyon", "en-GB"), (readGala.Nature, readGala.StartDate, readGala.City, readGala.Culture));
        Assert.True(Assert.IsType<Project>(operations[2]).CanBugBeInvoiced);
        Assert.Equal(ClientServiceLevel.Premium, (await db.Set<Contract>().SingleAsync()).ServiceLevel);
        Assert.Equal(TicketStatus.GoIntoProduction, (await db.Set<Ticket>().SingleAsync()).Status);
        Assert.Equal(ModuleType.Badges, (await db.Set<Module>().SingleAsync()).Type);
        Assert.Equal(PlatformModuleVersionConfigurationType.Replication, (await db.Set<PlatformModuleVersionSetting>().SingleAsync()).Type);
        Assert.Equal(SupportTransactionType.Invoicing, (await db.Set<SupportTransaction>().SingleAsync()).Type);
        Assert.Equal(ModuleMode.Standard, (await db.Set<OperationPlatformModuleVersion>().SingleAsync()).Mode);
        var transaction = await db.Set<Transaction>().SingleAsync();
        Assert.Equal((TransactionType.RightOfUse, 7.5), (transaction.Type, transaction.CreditAmount));
        // The seven kinds with no field worth checking are only counted, one row each.
        Assert.Equal([1, 1, 1, 1, 1, 1, 1], new List<int> { await db.Set<ClientPlatform>().CountAsync(), await db.Set<Invoice>().CountAsync(),
            await db.Set<License>().CountAsync(), await db.Set<LicensePlatformModuleVersion>().CountAsync(),
            await db.Set<Platform>().CountAsync(), await db.Set<PlatformModuleVersion>().CountAsync(), await db.Set<Product>().CountAsync() });

        // The column is of the PostgreSQL enum type, read through the data source's mapping too.
        var connection = (NpgsqlConnection)db.Database.GetDbConnection();
        await db.Database.OpenConnectionAsync();
        // `pg_typeof` gives the column's type name as text, qualified with the agency schema.
        await using var command = new NpgsqlCommand("""SELECT "Type", pg_typeof("Type")::text FROM agency."Transaction" """, connection);
        await using var reader = await command.ExecuteReaderAsync();
        Assert.True(await reader.ReadAsync());
        // Reading the value as `TransactionType` works only if the data source maps the PostgreSQL
        // enum.
        Assert.Equal(TransactionType.RightOfUse, reader.GetFieldValue<TransactionType>(0));
        Assert.Equal("agency.transaction_type", reader.GetString(1));
    }

    [Fact]
    public async Task The_database_enforces_the_client_key_rule_and_its_uniqueness()
    {
        await using var db = Database.Create("client_key");
        // Each attempt first clears the tracker, so a client that failed to save is not sent
        // again. It returns null on success, or the SQLSTATE of the PostgreSQL error.
        async Task<string?> Store(string key)
        {
            db.ChangeTracker.Clear();
            db.Add(new Client { Key = key, ShortName = key, FullName = key });
            try { await db.SaveChangesAsync(); return null; }
            catch (DbUpdateException e) { return (e.InnerException as PostgresException)?.SqlState; }
        }

        // A lower-case key fails the check, the valid key is accepted once, and the same key again
        // breaks uniqueness.
        Assert.Equal(PostgresErrorCodes.CheckViolation, await Store("ab1"));
        Assert.Null(await Store("AB_1"));
        Assert.Equal(PostgresErrorCodes.UniqueViolation, await Store("AB_1"));
    }
}
