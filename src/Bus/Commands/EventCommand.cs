/*
 * Message records for two commands about an event, Debit and Collect, each paired with an
 * acknowledgement record that inherits CorrelatedByGuid and carries an optional error message.
 */
using dalrimex.Bus.Contracts;
using dalrimex.Bus.Saga.Contracts;

namespace dalrimex.Agency.Core.Bus.Commands;

public static class EventCommand
{
    public sealed record Debit
    {
        public Guid EventId { get; init; }
        public required string Description { get; init; }
        /// <summary>
        /// Defaults to an empty array, so an omitted list gives zero entries rather than null.
        /// </summary>
        public PlatformModuleVersionDto[] PlatformModuleVersions { get; init; } = [];

        public sealed record PlatformModuleVersionDto
        {
            public Guid PlatformModuleVersionId { get; init; }
            public DateTime Date { get; init; }
            public double CreditAmount { get; init; }
        }
    }

    public sealed record DebitAck : CorrelatedByGuid, IAck
    {
        /// <summary>
        /// Uses set, not init, so it can be assigned after the ack is built.
        /// </summary>
        public string? ErrorMessage { get; set; }
    }

    public sealed record Collect
    {
        public Guid EventId { get; init; }
    }

    public sealed record CollectAck : CorrelatedByGuid, IAck
    {
        public string? ErrorMessage { get; set; }
    }
}
