/*
 * Checks that bus contracts survive the trip through a replica's bus. A Debit request is answered
 * by DebitConsumer, and the published invoice and version events reach EventsConsumer. Both
 * consumers append what they receive to one shared Received list, which the test then compares
 * with what it sent. A second test checks that a record copied with `with` equals the original.
 */
using dalrimex.Agency.Core.Bus.Commands;
using dalrimex.Agency.Core.Bus.Replication.Invoices;
using dalrimex.Agency.Core.Bus.Replication.PlatformModuleVersions;
using dalrimex.Agency.Core.Bus.Saga.Operations;
using dalrimex.Agency.Core.Domain.Operations;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The other bus contracts arrive intact.</summary>
public class ContractsTests
{
    /// <summary>Keeps every message its consumers receive.</summary>
    public class Received : List<object>;

    /// <summary>
    /// The reply's CorrelationId is the request's EventId and its error message is fixed, so the
    /// test can check both fields in the response.
    /// </summary>
    public class DebitConsumer(Received received) : IConsumer<EventCommand.Debit>
    {
        public Task Consume(ConsumeContext<EventCommand.Debit> context)
        {
            received.Add(context.Message);
            return context.RespondAsync(new EventCommand.DebitAck { CorrelationId = context.Message.EventId, ErrorMessage = "credit too low" });
        }
    }

    /// <summary>
    /// One class consumes both event types, and each message is added to Received in the order it
    /// arrives.
    /// </summary>
    public class EventsConsumer(Received received) : IConsumer<InvoiceEvent.Created>, IConsumer<PlatformModuleVersionEvent.BulkCreated>
    {
        public Task Consume(ConsumeContext<InvoiceEvent.Created> context) { received.Add(context.Message); return Task.CompletedTask; }
        public Task Consume(ConsumeContext<PlatformModuleVersionEvent.BulkCreated> context) { received.Add(context.Message); return Task.CompletedTask; }
    }

    [Fact]
    public async Task Commands_and_events_cross_the_bus_with_every_field()
    {
        // Received is a singleton, so the consumers and the test share the same list.
        await using var replica = await Replica.StartAsync("contracts", x =>
        {
            x.AddSingleton<Received>();
            x.AddConsumer<DebitConsumer>();
            x.AddConsumer<EventsConsumer>();
        });
        var received = replica.GetRequiredService<Received>();
        var debit = new EventCommand.Debit
        {
            EventId = Guid.NewGuid(), Description = "modules",
            PlatformModuleVersions = [new() { PlatformModuleVersionId = Guid.NewGuid(), Date = Database.Now, CreditAmount = 2.5 }, new() { PlatformModuleVersionId = Guid.NewGuid(), Date = Database.Now, CreditAmount = 4 }],
        };
        // GetResponse waits for the ack. The debit is then the only message in Received, which the
        // Single check below relies on.
        var ack = await replica.GetRequiredService<IBus>().CreateRequestClient<EventCommand.Debit>().GetResponse<EventCommand.DebitAck>(debit);
        Assert.Equal((debit.EventId, "credit too low"), (ack.Message.CorrelationId, ack.Message.ErrorMessage));
        // Assert.Equivalent compares member by member, including each item of the nested
        // PlatformModuleVersions list.
        Assert.Equivalent(debit, Assert.Single(received));

        // Every field is set to a value other than its default, so a field lost in transit shows
        // up as a difference.
        var invoice = new InvoiceEvent.Created { Id = Guid.NewGuid(), ClientId = Guid.NewGuid(), Reference = "INV-7", Tickets = ["T-1", "T-2"], CreatedBy = "a", CreatedAt = Database.Now, LastModifiedBy = "b", LastModifiedAt = Database.Now };
        await replica.PublishAsync(invoice);
        // The second version leaves most fields at their defaults, so default and empty values
        // have to cross the bus as well.
        var versions = new PlatformModuleVersionEvent.BulkCreated
        {
            Data = [new() { Id = Guid.NewGuid(), PlatformId = Guid.NewGuid(), ModuleId = Guid.NewGuid(), Version = "1.0", ActivationCost = 3, CreatedBy = "a", CreatedAt = Database.Now, LastModifiedBy = "b", LastModifiedAt = Database.Now },
                    new() { Id = Guid.NewGuid(), Version = "2.0", CreatedBy = "c", LastModifiedBy = "d" }],
        };
        await replica.PublishAsync(versions);
        // The indexes follow the order of sending: the debit at 0, the invoice at 1, the versions
        // at 2. With strict, extra members on the received side also fail the check.
        Assert.Equivalent(invoice, received[1], strict: true);
        Assert.Equivalent(versions, received[2], strict: true);
    }

    [Fact]
    public void An_operation_copied_with_with_keeps_every_member()
    {
        var data = new OperationGetAll.Data
        {
            Id = Guid.NewGuid(), Nature = Nature.Project, Key = "K", Reference = "R", Name = "N", ClientId = Guid.NewGuid(), Culture = "fr-FR",
            TimeZone = "Europe/Paris", Domain = "d.example", ArchivalDate = Database.Now, CreditUsed = 1.5, SupportTimeUsed = 3, ExternalReference = "x",
            StartDate = Database.Now, EndDate = Database.Now, CommunityId = Guid.NewGuid(), Place = "P", City = "C", Country = "FR", ReferenceEventId = Guid.NewGuid(),
            IconUrl = "i", CanBugBeInvoiced = false, CreatedBy = "a", CreatedAt = Database.Now, LastModifiedBy = "b", LastModifiedAt = Database.Now,
        };
        // `with { }` copies every member, and Assert.Equal uses record value equality. Since each
        // member is set to a value other than its default, a member that the copy drops makes the
        // two unequal.
        Assert.Equal(data, data with { });
    }
}
