/*
 * Runs the replicating service in-process so tests can drive replication through a real bus and a
 * real PostgreSQL database. `StartAsync` builds the container, recreates the database, connects a
 * `ConsumeWaiter` and starts MassTransit's in-memory bus. Tests then call `PublishAsync`, which
 * returns only once the published message has been consumed without a fault. `Store` seeds rows
 * and `Stored` reads them back, each on a scope of its own. The `ConsumeWaiter` singleton is
 * shared state between the bus observer and `PublishAsync`, keyed by message id.
 */
using dalrimex.Agency.Core.Bus.Replication.Clients;
using dalrimex.Agency.Core.Bus.Replication.Operations;
using dalrimex.Agency.Core.Bus.Saga.Clients;
using dalrimex.Agency.Core.Bus.Saga.Operations;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Persistence;
using dalrimex.Bus.Saga.Services;
using MassTransit;
using System.Collections.Concurrent;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The local copy of an operation kept by a service that replicates the agency's.</summary>
public class OperationCopy : Audited, IOperation
{
    public Guid Id { get; set; }
    public Nature Nature { get; set; }
    public string Key { get; set; } = "";
    public string Reference { get; set; } = "";
    public string Name { get; set; } = "";
    public Guid ClientId { get; set; }
    public string Culture { get; set; } = "";
    public string TimeZone { get; set; } = "";
    public string? Domain { get; set; }
    public DateTime? ArchivalDate { get; set; }
    public double CreditUsed { get; set; }
    public int SupportTimeUsed { get; set; }
    public string? ExternalReference { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? EndDate { get; set; }
    public Guid? CommunityId { get; set; }
    public string? Place { get; set; }
    public string? City { get; set; }
    public string? Country { get; set; }
    public Guid? ReferenceEventId { get; set; }
    public string? IconUrl { get; set; }
    public bool? CanBugBeInvoiced { get; set; }
}

/// <summary>The replicating service's context: its clients and its operations.</summary>
public class ReplicaDbContext(DbContextOptions<ReplicaDbContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Declared on the model, so `EnsureCreatedAsync` also creates the extension in the
        // recreated database.
        modelBuilder.HasPostgresExtension("uuid-ossp");
        modelBuilder.ApplyConfiguration(new ClientConfig());
        modelBuilder.ApplyConfiguration(new OperationCopyConfig());
    }

    /// <summary>
    /// These nested types close the generic configurations over this service's own entity types,
    /// because `ApplyConfiguration` needs a concrete instance.
    /// </summary>
    class ClientConfig : ClientConfiguration<Client>;
    class OperationCopyConfig : OperationConfiguration<OperationCopy>;
}

/// <summary>
/// The replicating service as it registers the library: consumers, consumer services, mapper, its
/// context on PostgreSQL, on MassTransit's in-memory test harness.
/// </summary>
public static class Replica
{
    /// <summary>
    /// The steps must run in this order: register services, build the provider, recreate the
    /// schema, connect the observer, then start the bus. The consume observer is connected before
    /// the bus starts so that no consumed message goes unseen. Tests pass distinct names, for
    /// example "sync_clients" and "sync_operations".
    /// </summary>
    public static async Task<ServiceProvider> StartAsync(string name, Action<IBusRegistrationConfigurator>? configure = null)
    {
        var dataSource = Database.DataSource(name);
        var services = new ServiceCollection();
        services.AddDbContext<ReplicaDbContext>(o => Database.Use(o, dataSource));
        // Lets anything that resolves the base `DbContext` get the `ReplicaDbContext` of the same
        // scope, rather than a second context.
        services.AddScoped<DbContext>(sp => sp.GetRequiredService<ReplicaDbContext>());
        // Maps each replicated message shape, whether the Created and Updated events or the
        // `GetAll` data, onto the local `Client` or `OperationCopy` entity.
        services.AddAutoMapper(cfg =>
        {
            cfg.CreateMap<ClientEvent.Created, Client>();
            cfg.CreateMap<ClientEvent.Updated, Client>();
            cfg.CreateMap<ClientGetAll.Data, Client>();
            cfg.CreateMap<OperationEvent.Created, OperationCopy>();
            cfg.CreateMap<OperationEvent.Updated, OperationCopy>();
            cfg.CreateMap<OperationGetAll.Data, OperationCopy>();
        });
        services.AddScoped<IClientConsumerService, ClientConsumerServiceBase<Client>>();
        services.AddScoped<IOperationConsumerService, OperationConsumerServiceBase<OperationCopy>>();
        services.AddSingleton<SagaBusContext>();
        // A singleton, so the observer connected below and the waiter that `PublishAsync` asks for
        // are the same instance and share one dictionary.
        services.AddSingleton<ConsumeWaiter>();
        services.AddMassTransit(x =>
        {
            // This callback runs when the bus is created. Consumers and sagas added after this
            // line, including those added through `configure`, still get endpoints.
            x.UsingInMemory((context, cfg) => cfg.ConfigureEndpoints(context));
            x.AddConsumer<ClientEventConsumerBase.Created>();
            x.AddConsumer<ClientEventConsumerBase.Updated>();
            x.AddConsumer<ClientEventConsumerBase.Deleted>();
            x.AddConsumer<OperationEventConsumerBase.Created>();
            x.AddConsumer<OperationEventConsumerBase.Updated>();
            x.AddConsumer<OperationEventConsumerBase.Deleted>();
            // Lets a test register more, such as a saga state machine, on the same bus.
            configure?.Invoke(x);
        });
        // Scope validation is on: resolving the scoped context from the root provider throws,
        // which is why every access below goes through `CreateScope`.
        var provider = services.BuildServiceProvider(true);
        using (var scope = provider.CreateScope())
        {
            var db = scope.ServiceProvider.GetRequiredService<ReplicaDbContext>();
            // Dropping and recreating the database gives each run an empty schema, whatever a
            // previous run left behind.
            await db.Database.EnsureDeletedAsync();
            await db.Database.EnsureCreatedAsync();
            await using var connection = await dataSource.OpenConnectionAsync();
            // Npgsql caches type information per data source; reloading lets it learn the types
            // the schema just created.
            await connection.ReloadTypesAsync();
        }
        var bus = provider.GetRequiredService<IBusControl>();
        bus.ConnectConsumeObserver(provider.GetRequiredService<ConsumeWaiter>());
        await bus.StartAsync();
        return provider;
    }

    /// <summary>Publishes the message and waits until the bus has consumed it, without a fault.</summary>
    public static async Task PublishAsync<T>(this ServiceProvider provider, T message, Guid? correlationId = null) where T : class
    {
        // The message id is chosen here so that the wait can be registered under it before
        // publishing.
        var messageId = Guid.NewGuid();
        var consumed = provider.GetRequiredService<ConsumeWaiter>().For(messageId);
        // `correlationId` travels in the header; the saga in SyncTests correlates on it.
        await provider.GetRequiredService<IBus>().Publish(message, c => { c.MessageId = messageId; c.CorrelationId = correlationId; });
        // `WaitAsync` throws after 30 seconds if nothing consumes the message. A non-null result
        // is the consumer's exception, so a fault fails the assertion.
        Assert.Null(await consumed.WaitAsync(TimeSpan.FromSeconds(30)));
    }

    /// <summary>
    /// All entities are saved in one `SaveChanges` call on a short-lived scope, so consumers later
    /// work on separate contexts.
    /// </summary>
    public static void Store(this ServiceProvider provider, params object[] entities)
    {
        using var scope = provider.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<ReplicaDbContext>();
        db.AddRange(entities);
        db.SaveChanges();
    }

    /// <summary>What is stored now, read on a fresh context.</summary>
    public static List<T> Stored<T>(this ServiceProvider provider) where T : class
    {
        using var scope = provider.CreateScope();
        // A new scope and `AsNoTracking` return what is committed in the database, not entities
        // cached by some earlier context.
        return scope.ServiceProvider.GetRequiredService<ReplicaDbContext>().Set<T>().AsNoTracking().ToList();
    }
}

/// <summary>Tells when the bus has consumed a message, and with what fault.</summary>
public sealed class ConsumeWaiter : IConsumeObserver
{
    /// <summary>
    /// Entries are never removed; one entry exists per message id, whichever side adds it first.
    /// </summary>
    readonly ConcurrentDictionary<Guid, TaskCompletionSource<Exception?>> _consumed = new();

    public Task<Exception?> For(Guid messageId)
        => _consumed.GetOrAdd(messageId, _ => new(TaskCreationOptions.RunContinuationsAsynchronously)).Task;

    public Task PreConsume<T>(ConsumeContext<T> context) where T : class => Task.CompletedTask;

    public Task PostConsume<T>(ConsumeContext<T> context) where T : class => Done(context, null);

    public Task ConsumeFault<T>(ConsumeContext<T> context, Exception exception) where T : class => Done(context, exception);

    /// <summary>
    /// If several consumers take the same message, the first to finish sets the result and later
    /// `TrySetResult` calls change nothing. Messages with no `MessageId` are ignored.
    /// </summary>
    Task Done(ConsumeContext context, Exception? exception)
    {
        if (context.MessageId is { } id)
            _consumed.GetOrAdd(id, _ => new(TaskCreationOptions.RunContinuationsAsynchronously)).TrySetResult(exception);
        return Task.CompletedTask;
    }
}
