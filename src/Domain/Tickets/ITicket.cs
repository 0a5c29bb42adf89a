/*
 * Describes an externally referenced ticket on an operation, optionally linked to an invoice, with
 * time spent, category, status, priority, an invoicing flag and the time it was reported.
 */
namespace dalrimex.Agency.Core.Domain.Tickets
{
    using dalrimex.Core.Interfaces.Entity;

    public enum TicketCategory
    {
        /// <summary>
        /// Numbering starts at 1 here and in the status and priority enums, so a
        /// default-initialized value of 0 matches no named member.
        /// </summary>
        Problem = 1,
        Enhancement,
        Task,
        Question,
        Ticket
    }

    public enum TicketStatus
    {
        New = 1,
        InProgress,
        CheckedIn,
        ReOpened,
        Closed,
        Done,
        GoIntoProduction,
        Awaiting
    }

    public enum TicketPriority
    {
        High = 1,
        Medium,
        Low,
    }

    public interface ITicket : IExternalReference, IAuditable
    {
        Guid Id { get; set; }
        Guid OperationId { get; set; }
        Guid? InvoiceId { get; set; }
        string Title { get; set; }
        int TimeSpent { get; set; }
        TicketCategory Category { get; set; }
        TicketStatus Status { get; set; }
        TicketPriority Priority { get; set; }
        bool CanBeInvoiced { get; set; }
        DateTime ReportedAt { get; set; }
    }
}
