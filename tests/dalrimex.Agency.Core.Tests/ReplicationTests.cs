/*
 * Starts one replica per test on its own database, publishes client or operation events through
 * `PublishAsync`, and checks the stored rows after each step. It also calls the consumer services'
 * `RemoveAsync` directly to check what that method returns.
 */
using dalrimex.Agency.Core.Bus.Replication.Clients;
using dalrimex.Agency.Core.Bus.Replication.Operations;
using dalrimex.Agency.Core.Domain.Operations;
using Microsoft.Extensions.DependencyInjection;

namespace dalrimex.Agency.Core.Tests;

/// <summary>Client and operation events replicated into the local store over the bus.</summary>
public class ReplicationTests
{
    /// <summary>
    /// Every field is filled with a value derived from the key, so the assertions can tell that
    /// each one was copied.
    /// </summary>
    static ClientEvent.Created NewClient(string key) => new()
    {
        Id = Guid.NewGuid(), Key = key, ShortName = key + " short", FullName = key + " full", Credit = 10, SupportTime = 5,
        ExternalReference = "ext-" + key, CreatedBy = "agency", CreatedAt = Database.Now, LastModifiedBy = "agency", LastModifiedAt = Database.Now,
    };

    /// <summary>
    /// `Credit` 99 and `LastModifiedBy` "editor" differ from `NewClient`'s values, so the
    /// assertions can see the update. `ExternalReference` and `SupportTime` are left at their
    /// defaults.
    /// </summary>
    static ClientEvent.Updated Update(ClientEvent.Created client, string fullName) => new()
    {
        Id = client.Id, Key = client.Key, ShortName = client.ShortName, FullName = fullName, Credit = 99,
        CreatedBy = client.CreatedBy, CreatedAt = client.CreatedAt, LastModifiedBy = "editor", LastModifiedAt = Database.Now.AddHours(1),
    };

    [Fact]
    public async Task Client_events_create_update_and_delete_the_local_clients()
    {
        await using var replica = await Replica.StartAsync("replication_clients");
        var acme = NewClient("ACME");
        var bolt = NewClient("BOLT");
        await replica.PublishAsync(acme);
        await replica.PublishAsync(bolt);
        // Ordering by key makes `stored[0]` ACME and `stored[1]` BOLT.
        var stored = replica.Stored<Client>().OrderBy(c => c.Key).ToList();
        Assert.Equal([acme.Id, bolt.Id], stored.Select(c => c.Id));
        Assert.Equal(("ACME full", 10d, 5, "ext-ACME", "agency"), (stored[0].FullName, stored[0].Credit, stored[0].SupportTime, stored[0].ExternalReference, stored[0].CreatedBy));

        await replica.PublishAsync(Update(acme, "Acme renamed"));
        stored = replica.Stored<Client>().OrderBy(c => c.Key).ToList();
        Assert.Equal(("Acme renamed", 99d, "editor"), (stored[0].FullName, stored[0].Credit, stored[0].LastModifiedBy));
        // The update of ACME leaves BOLT as it was.
        Assert.Equal("BOLT full", stored[1].FullName);

        await replica.PublishAsync(new ClientEvent.Deleted { Id = acme.Id });
        Assert.Equal([bolt.Id], replica.Stored<Client>().Select(c => c.Id));

        // An update for a client not stored yet creates it; a delete of an unknown id is consumed without a fault.
        var late = NewClient("LATE");
        await replica.PublishAsync(Update(late, "Late full"));
        Assert.Equal("Late full", replica.Stored<Client>().Single(c => c.Id == late.Id).FullName);
        await replica.PublishAsync(new ClientEvent.Deleted { Id = Guid.NewGuid() });
        // The two left are BOLT and LATE.
        Assert.Equal(2, replica.Stored<Client>().Count);

        // RemoveAsync tells whether a client was removed.
        using var scope = replica.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<IClientConsumerService>();
        // The calls run left to right: the first removes LATE and returns true, the second finds
        // nothing and returns false.
        Assert.Equal((true, false), (await service.RemoveAsync(late.Id, default), await service.RemoveAsync(late.Id, default)));
    }

    [Fact]
    public async Task Operation_events_create_update_and_delete_the_local_operation()
    {
        await using var replica = await Replica.StartAsync("replication_operations");
        var created = new OperationEvent.Created
        {
            Id = Guid.NewGuid(), Nature = Nature.Project, Key = "SITE", Reference = "R-1", Name = "Site", ClientId = Guid.NewGuid(),
            Culture = "fr-FR", TimeZone = "Europe/Paris", StartDate = Database.Now, CanBugBeInvoiced = true, IconUrl = "i.png",
            CreatedBy = "agency", CreatedAt = Database.Now, LastModifiedBy = "agency", LastModifiedAt = Database.Now,
        };
        await replica.PublishAsync(created);
        var stored = Assert.Single(replica.Stored<OperationCopy>());
        Assert.Equal((created.Id, Nature.Project, "SITE", "R-1", "fr-FR", Database.Now, true, "i.png"),
            (stored.Id, stored.Nature, stored.Key, stored.Reference, stored.Culture, stored.StartDate, stored.CanBugBeInvoiced, stored.IconUrl));

        // `StartDate` is not set in this update.
        await replica.PublishAsync(new OperationEvent.Updated
        {
            Id = created.Id, Nature = Nature.Project, Key = "SITE-2", Reference = "R-1", Name = "Site 2", ClientId = created.ClientId,
            Culture = "fr-FR", TimeZone = "Europe/Paris", ArchivalDate = Database.Now, CreditUsed = 4.5,
            CreatedBy = "agency", CreatedAt = Database.Now, LastModifiedBy = "editor", LastModifiedAt = Database.Now,
        });
        stored = Assert.Single(replica.Stored<OperationCopy>());
        // `StartDate` was `Database.Now` and is null after the update, so the update replaces
        // fields rather than merging them.
        Assert.Equal(("SITE-2", "Site 2", Database.Now, 4.5, "editor", (DateTime?)null),
            (stored.Key, stored.Name, stored.ArchivalDate, stored.CreditUsed, stored.LastModifiedBy, stored.StartDate));

        await replica.PublishAsync(new OperationEvent.Deleted { Id = created.Id });
        Assert.Empty(replica.Stored<OperationCopy>());
        using var scope = replica.CreateScope();
        // The event already removed the row, so a direct remove finds nothing.
        Assert.False(await scope.ServiceProvider.GetRequiredService<IOperationConsumerService>().RemoveAsync(created.Id, default));
    }
}
