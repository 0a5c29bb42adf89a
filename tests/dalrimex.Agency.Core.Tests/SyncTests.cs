/*
 * Adds a saga state machine to the replica, routing each `GetAll` answer to a `GetAll` activity.
 * Each answer is correlated by the `CorrelationId` header that `PublishAsync` sets. The tests seed
 * an old row, publish a full `Response` with the same correlation id to upsert, then an
 * `IdsResponse` to prune. They check the store after each answer.
 */
using dalrimex.Agency.Core.Bus.Saga.Clients;
using dalrimex.Agency.Core.Bus.Saga.Operations;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Bus.Saga.Persistence.Base;
using MassTransit;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The caller's state machine: each GetAll answer, correlated by its header, runs its activity.</summary>
public class SyncMachine : MassTransitStateMachine<SagaState>
{
    public SyncMachine()
    {
        InstanceState(x => x.CurrentState);
        // The correlation comes from the header, not the body; a message published without a
        // correlation id has no value here, so the tests always pass one.
        Event(() => Clients, x => x.CorrelateById(c => c.CorrelationId!.Value));
        Event(() => ClientIds, x => x.CorrelateById(c => c.CorrelationId!.Value));
        Event(() => Operations, x => x.CorrelateById(c => c.CorrelationId!.Value));
        Event(() => OperationIds, x => x.CorrelateById(c => c.CorrelationId!.Value));
        // All four events are handled in the initial state, so each answer runs its activity
        // whenever it arrives.
        Initially(
            When(Clients).Activity(x => x.OfType<ClientGetAllActivityBase>()),
            When(ClientIds).Activity(x => x.OfType<ClientGetAllIdsActivityBase<Client>>()),
            When(Operations).Activity(x => x.OfType<OperationGetAllActivityBase>()),
            When(OperationIds).Activity(x => x.OfType<OperationGetAllIdsActivityBase<OperationCopy>>()));
    }

    /// <summary>
    /// The `null!` initializers are placeholders; the `Event(...)` declarations in the constructor
    /// assign these properties.
    /// </summary>
    public Event<ClientGetAll.Response> Clients { get; private set; } = null!;
    public Event<ClientGetAll.IdsResponse> ClientIds { get; private set; } = null!;
    public Event<OperationGetAll.Response> Operations { get; private set; } = null!;
    public Event<OperationGetAll.IdsResponse> OperationIds { get; private set; } = null!;
}

/// <summary>A full sync from the GetAll answers.</summary>
public class SyncTests
{
    /// <summary>
    /// Same replica as the replication tests, plus this saga kept in an in-memory repository.
    /// </summary>
    static Task<Microsoft.Extensions.DependencyInjection.ServiceProvider> StartAsync(string name)
        => Replica.StartAsync(name, x => x.AddSagaStateMachine<SyncMachine, SagaState>().InMemoryRepository());

    static ClientGetAll.Data ClientData(Guid id, string key, double credit)
        => new() { Id = id, Key = key, ShortName = key, FullName = key + " full", Credit = credit, CreatedAt = Database.Now, LastModifiedAt = Database.Now };

    [Fact]
    public async Task Client_answers_upsert_then_prune_the_local_clients()
    {
        await using var replica = await StartAsync("sync_clients");
        var sync = Guid.NewGuid();
        // Credit 1 and `FullName` "Old" differ from the answer's values, so the upsert is visible.
        var old = new Client { Id = Guid.NewGuid(), Key = "OLD", ShortName = "Old", FullName = "Old", Credit = 1 };
        replica.Store(old);
        var added = Guid.NewGuid();

        // OLD is updated, credit 1 becoming 20 and "Old" becoming "OLD full", and NEW is inserted
        // with credit 30.
        await replica.PublishAsync(new ClientGetAll.Response { Data = [ClientData(old.Id, "OLD", 20), ClientData(added, "NEW", 30)] }, sync);
        Assert.Equal([("NEW", "NEW full", 30d), ("OLD", "OLD full", 20d)],
            replica.Stored<Client>().OrderBy(c => c.Key).Select(c => (c.Key, c.FullName, c.Credit)));

        // Only ids missing from the list are removed, so OLD goes and NEW stays.
        await replica.PublishAsync(new ClientGetAll.IdsResponse { Data = [added] }, sync);
        Assert.Equal([added], replica.Stored<Client>().Select(c => c.Id));

        // An answer with no ids removes every stored client.
        await replica.PublishAsync(new ClientGetAll.IdsResponse(), sync);
        Assert.Empty(replica.Stored<Client>());
    }

    [Fact]
    public async Task Operation_answers_upsert_then_prune_the_local_operations()
    {
        await using var replica = await StartAsync("sync_operations");
        var sync = Guid.NewGuid();
        var client = Guid.NewGuid();
        var old = new OperationCopy { Id = Guid.NewGuid(), Key = "OLD", Reference = "R0", Name = "Old", ClientId = client, Culture = "en-GB", TimeZone = "UTC" };
        replica.Store(old);
        var stale = new OperationGetAll.Data { Id = old.Id, Nature = Nature.Community, Key = "OLD", Reference = "R1", Name = "Old renamed", ClientId = client, Culture = "fr-FR", TimeZone = "UTC" };
        // The `with` copy keeps `Reference`, `ClientId`, `Culture` and `TimeZone` from `stale` and
        // changes the id, nature, key, name and start date.
        var added = stale with { Id = Guid.NewGuid(), Nature = Nature.Event, Key = "NEW", Name = "New", StartDate = Database.Now };

        await replica.PublishAsync(new OperationGetAll.Response { Data = [stale, added] }, sync);
        // OLD takes the answer's values: `Culture` goes from en-GB to fr-FR, it becomes a
        // Community, and it keeps a null `StartDate`.
        Assert.Equal([("NEW", Nature.Event, "New", "fr-FR", Database.Now), ("OLD", Nature.Community, "Old renamed", "fr-FR", (DateTime?)null)],
            replica.Stored<OperationCopy>().OrderBy(o => o.Key).Select(o => (o.Key, o.Nature, o.Name, o.Culture, o.StartDate)));

        await replica.PublishAsync(new OperationGetAll.IdsResponse { Data = [added.Id] }, sync);
        Assert.Equal([added.Id], replica.Stored<OperationCopy>().Select(o => o.Id));
    }
}
