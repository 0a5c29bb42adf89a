// A service that keeps a copy of the agency's clients: it registers the library's consumers on its
// bus (here MassTransit's in-memory one) and its context on the PostgreSQL named by AGENCY_DB.
using dalrimex.Agency.Core;
using dalrimex.Agency.Core.Bus.Replication.Clients;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Agency.Core.Persistence;
using dalrimex.Bus.Saga.Services;
using MassTransit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

// Without AGENCY_DB the program stops here, before anything is registered. RegisterAgencyEnums
// acts on the builder, so it has to come before Build.
var sourceBuilder = new NpgsqlDataSourceBuilder(Environment.GetEnvironmentVariable("AGENCY_DB")
    ?? throw new InvalidOperationException("AGENCY_DB is not set: run through scripts/with-postgres.sh"));
sourceBuilder.RegisterAgencyEnums();
var dataSource = sourceBuilder.Build();

var services = new ServiceCollection();
// The context is registered under the base DbContext type, so the consumers and Step resolve it as
// DbContext. It uses the data source built above, and MapAgencyEnums is applied on the EF side as
// well.
services.AddDbContext<DbContext, LocalContext>(o => o.UseNpgsql(dataSource, n => n.MapAgencyEnums()));
// These maps turn a Created or an Updated event into the local Client entity.
services.AddAutoMapper(cfg =>
{
    cfg.CreateMap<ClientEvent.Created, Client>();
    cfg.CreateMap<ClientEvent.Updated, Client>();
});
// This is scoped, so each consumed message gets its own instance within the scope MassTransit
// opens for that message.
services.AddScoped<IClientConsumerService, ClientConsumerServiceBase<Client>>();
services.AddSingleton<SagaBusContext>();
// ConfigureEndpoints gives each registered consumer an endpoint on the in-memory transport, which
// lives only inside this process.
services.AddMassTransit(x =>
{
    x.AddConsumer<ClientEventConsumerBase.Created>();
    x.AddConsumer<ClientEventConsumerBase.Updated>();
    x.AddConsumer<ClientEventConsumerBase.Deleted>();
    x.UsingInMemory((context, cfg) => cfg.ConfigureEndpoints(context));
});
await using var provider = services.BuildServiceProvider();

// EnsureCreated builds the schema only when the database has none. The scope is disposed before
// the bus starts.
using (var scope = provider.CreateScope())
    scope.ServiceProvider.GetRequiredService<DbContext>().Database.EnsureCreated();

var bus = provider.GetRequiredService<IBusControl>();
var consumed = new Consumed();
// The observer is connected before StartAsync so that no consume is missed.
bus.ConnectConsumeObserver(consumed);
await bus.StartAsync();

// The ids are set here so that the later update and delete can point at the same rows.
var acme = new ClientEvent.Created { Id = Guid.NewGuid(), Key = "ACME", ShortName = "Acme", FullName = "Acme Ltd", Credit = 100 };
var bolt = new ClientEvent.Created { Id = Guid.NewGuid(), Key = "BOLT", ShortName = "Bolt", FullName = "Bolt SA", Credit = 50 };
// Two messages are passed, so Step waits for two consume signals before it prints.
await Step("Created ACME and BOLT", acme, bolt);
await Step("Updated ACME", new ClientEvent.Updated { Id = acme.Id, Key = "ACME", ShortName = "Acme", FullName = "Acme Group", Credit = 80 });
await Step("Deleted BOLT", new ClientEvent.Deleted { Id = bolt.Id });
await bus.StopAsync();

// Each message is published with its runtime type; without that, an item of the object array would
// be published as object. Step then waits once per message on Done. Each wait ends after at most
// 30 seconds, and its result is not checked. Last, it prints every Client row, ordered by Key and
// read untracked in a fresh scope.
async Task Step(string title, params object[] messages)
{
    foreach (var message in messages)
        await bus.Publish(message, message.GetType());
    foreach (var _ in messages)
        await consumed.Done.WaitAsync(TimeSpan.FromSeconds(30));
    Console.WriteLine($"{title}: agency.\"Client\" holds");
    using var scope = provider.CreateScope();
    foreach (var client in scope.ServiceProvider.GetRequiredService<DbContext>().Set<Client>().AsNoTracking().OrderBy(c => c.Key))
        Console.WriteLine($"  {client.Key,-5} {client.FullName,-12} credit {client.Credit}");
}

/// <summary>
/// The local entity that the AutoMapper maps fill. It carries its own audit properties.
/// </summary>
public class Client : IClient
{
    public Guid Id { get; set; }
    public string Key { get; set; } = "";
    public string ShortName { get; set; } = "";
    public string FullName { get; set; } = "";
    public string? ExternalReference { get; set; }
    public double Credit { get; set; }
    public Guid SalesManagerId { get; set; }
    public double LowCreditBalanceAlert { get; set; }
    public double BlockingThreshold { get; set; }
    public int SupportTime { get; set; }
    public int SupportBlockingThreshold { get; set; }
    public string CreatedBy { get; set; } = "";
    public DateTime CreatedAt { get; set; }
    public string LastModifiedBy { get; set; } = "";
    public DateTime LastModifiedAt { get; set; }
}

/// <summary>
/// Configures only Client. ClientConfig closes the library's generic configuration over this Client
/// type.
/// </summary>
public class LocalContext(DbContextOptions<LocalContext> options) : DbContext(options)
{
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // With this, EnsureCreated also creates the uuid-ossp extension.
        modelBuilder.HasPostgresExtension("uuid-ossp");
        modelBuilder.ApplyConfiguration(new ClientConfig());
    }

    class ClientConfig : ClientConfiguration<Client>;
}

/// <summary>Counts the messages the bus has consumed.</summary>
class Consumed : IConsumeObserver
{
    /// <summary>
    /// The semaphore starts at zero. Each consumed or faulted message releases it once, and Step
    /// waits on it once per message.
    /// </summary>
    public readonly SemaphoreSlim Done = new(0);
    public Task PreConsume<T>(ConsumeContext<T> context) where T : class => Task.CompletedTask;
    public Task PostConsume<T>(ConsumeContext<T> context) where T : class { Done.Release(); return Task.CompletedTask; }
    /// <summary>
    /// A fault also releases the semaphore, so a failing consumer does not keep Step waiting for
    /// the full timeout.
    /// </summary>
    public Task ConsumeFault<T>(ConsumeContext<T> context, Exception exception) where T : class
    {
        Console.WriteLine($"{typeof(T).Name} faulted: {exception.Message}");
        Done.Release();
        return Task.CompletedTask;
    }
}
