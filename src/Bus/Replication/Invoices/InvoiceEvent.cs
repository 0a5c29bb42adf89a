/*
 * Defines the Created record, an invoice payload with identifiers, a reference, ticket strings and
 * audit fields, nested inside the static InvoiceEvent holder.
 */
using System;
using System.Collections.Generic;
using dalrimex.Agency.Core.Domain.Invoices;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.Invoices;

public static class InvoiceEvent
{
    public sealed record Created : IInvoice, IAuditable
    {
        public Guid Id { get; set; }
        public Guid ClientId { get; set; }
        public required string Reference { get; set; }
        public IEnumerable<string> Tickets { get; set; }
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
        
        /// <summary>
        /// Tickets starts as an empty array so it is not null when an object initializer leaves it
        /// out, while the required string members must still be set there.
        /// </summary>
        public Created()
        {
            Tickets = Array.Empty<string>();
        }
    }
}
