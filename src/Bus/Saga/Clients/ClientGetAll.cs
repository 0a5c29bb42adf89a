/*
 * Message contracts for fetching every client, in two shapes: an IdsCommand whose IdsResponse
 * carries Guid elements, and a Command whose Response carries full Data records, both built on
 * EntityResponseGetAllBase.
 */
using dalrimex.Bus.Saga;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Saga.Clients;
public static class ClientGetAll
{
    /// <summary>
    /// Has no members, so the request carries no filter or paging parameters.
    /// </summary>
    public sealed record IdsCommand
    {
    }
    public sealed record IdsResponse : EntityResponseGetAllBase<Guid>
    {
    }
    public sealed record Command
    {
    }
    public sealed record Response : EntityResponseGetAllBase<Data>
    {
    }
    /// <summary>
    /// Key, ShortName and FullName are required, so every initializer must set them.
    /// </summary>
    public sealed record Data : IClient
    {
        public Guid Id { get; set; }
        public required string Key { get; set; }
        public required string ShortName { get; set; }
        public required string FullName { get; set; }
        public string? ExternalReference { get; set; }
        public double Credit { get; set; }
        public Guid SalesManagerId { get; set; }
        public double LowCreditBalanceAlert { get; set; }
        public double BlockingThreshold { get; set; }
        public int SupportTime { get; set; }
        public int SupportBlockingThreshold { get; set; }
        /// <summary>
        /// Defaults to empty rather than null when unset.
        /// </summary>
        public string CreatedBy { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; } = string.Empty;
        public DateTime LastModifiedAt { get; set; }
    }
}
