/*
 * Defines the test project's entity classes, one for each domain interface. AgencyDbContext maps
 * them through the library's configurations. Most derive from Audited, so their audit columns hold
 * fixed values that tests never set; Module and Product have no audit fields. Operation is
 * abstract, and Event, Project and Community extend it. The context tells them apart by Nature.
 */
using dalrimex.Agency.Core.Domain.ClientPlatforms;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Agency.Core.Domain.Contracts;
using dalrimex.Agency.Core.Domain.Invoices;
using dalrimex.Agency.Core.Domain.LicensePlatformModuleVersions;
using dalrimex.Agency.Core.Domain.Licenses;
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Domain.PlatformModuleVersionConfigurations;
using dalrimex.Agency.Core.Domain.PlatformModuleVersions;
using dalrimex.Agency.Core.Domain.Platforms;
using dalrimex.Agency.Core.Domain.Products;
using dalrimex.Agency.Core.Domain.SupportTransactions;
using dalrimex.Agency.Core.Domain.Tickets;
using dalrimex.Agency.Core.Domain.Transactions;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Tests;

// The caller's entity classes, one for each domain interface.

public abstract class Audited : IAuditable
{
    /// <summary>
    /// The audit defaults are a fixed name and Database.Now, so rows saved by tests fill their
    /// audit columns without any setup.
    /// </summary>
    public string CreatedBy { get; set; } = "tests";
    public DateTime CreatedAt { get; set; } = Database.Now;
    public string LastModifiedBy { get; set; } = "tests";
    public DateTime LastModifiedAt { get; set; } = Database.Now;
}

public class Client : Audited, IClient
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
}

/// <summary>Every operation of the full schema; its subtypes declare the members IEvent and IProject re-declare.</summary>
public abstract class Operation : Audited, IOperation
{
    /// <summary>
    /// Nature is the discriminator that AgencyDbContext configures. LookupTests saves a Community
    /// without setting it and still finds it through Set&lt;Operation&gt;.
    /// </summary>
    public Guid Id { get; set; }
    public Nature Nature { get; set; }
    public string Key { get; set; } = "";
    public string Reference { get; set; } = "";
    public string Name { get; set; } = "";
    public Guid ClientId { get; set; }
    /// <summary>
    /// The defaults give every operation a culture and a time zone when a test sets neither.
    /// </summary>
    public string Culture { get; set; } = "en-GB";
    public string TimeZone { get; set; } = "UTC";
    public string Domain { get; set; } = "";
    public DateTime? ArchivalDate { get; set; }
    public double CreditUsed { get; set; }
    public int SupportTimeUsed { get; set; }
    public string? ExternalReference { get; set; }
    /// <summary>
    /// IOperation's nature-specific members are implemented explicitly. This lets Event and Project
    /// declare public members with the same names, some of them with non-nullable types, such as
    /// DateTime StartDate and bool CanBugBeInvoiced.
    /// </summary>
    DateTime? IOperation.StartDate { get; set; }
    DateTime? IOperation.EndDate { get; set; }
    Guid? IOperation.CommunityId { get; set; }
    string IOperation.Place { get; set; } = "";
    string IOperation.City { get; set; } = "";
    string IOperation.Country { get; set; } = "";
    Guid? IOperation.ReferenceEventId { get; set; }
    string IOperation.IconUrl { get; set; } = "";
    bool? IOperation.CanBugBeInvoiced { get; set; }
}

/// <summary>
/// These members are public on Event only; other operations keep theirs behind the explicit
/// IOperation members.
/// </summary>
public class Event : Operation, IEvent
{
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public Guid? CommunityId { get; set; }
    public string Place { get; set; } = "";
    public string City { get; set; } = "";
    public string Country { get; set; } = "";
    public Guid? ReferenceEventId { get; set; }
}

/// <summary>
/// IconUrl and CanBugBeInvoiced are public here and non-nullable; CanBugBeInvoiced is nullable in
/// IOperation.
/// </summary>
public class Project : Operation, IProject
{
    public string IconUrl { get; set; } = "";
    public bool CanBugBeInvoiced { get; set; }
}

/// <summary>
/// Community adds nothing, since ICommunity declares no members.
/// </summary>
public class Community : Operation, ICommunity;

/// <summary>
/// This class has no Id and is identified only by its two foreign ids.
/// </summary>
public class ClientPlatform : Audited, IClientPlatform
{
    public Guid ClientId { get; set; }
    public Guid PlatformId { get; set; }
}

public class Contract : Audited, IContract
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public Guid ClientId { get; set; }
    public ClientServiceLevel ServiceLevel { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
}

public class Invoice : Audited, IInvoice
{
    public Guid Id { get; set; }
    public Guid ClientId { get; set; }
    public string Reference { get; set; } = "";
}

public class License : Audited, ILicense
{
    public Guid Id { get; set; }
    public Guid ContractId { get; set; }
    public Guid? OperationId { get; set; }
}

/// <summary>
/// Links a license to a platform module version; IsDefault marks one link of the license as its
/// default.
/// </summary>
public class LicensePlatformModuleVersion : Audited, ILicensePlatformModuleVersion
{
    public Guid LicenseId { get; set; }
    public Guid PlatformModuleVersionId { get; set; }
    public bool IsDefault { get; set; }
}

/// <summary>
/// Module does not derive from Audited, so it has no audit columns to fill.
/// </summary>
public class Module : IModule
{
    public Guid Id { get; set; }
    public Guid ProductId { get; set; }
    public ModuleType Type { get; set; }
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
    public int Order { get; set; }
    public string Icon { get; set; } = "";
}

/// <summary>
/// Configuration and ReplicationConfiguration are nullable strings, left null unless a test sets
/// them.
/// </summary>
public class OperationPlatformModuleVersion : Audited, IOperationPlatformModuleVersion
{
    public Guid OperationId { get; set; }
    public Guid PlatformModuleVersionId { get; set; }
    public ModuleMode Mode { get; set; }
    public string? Configuration { get; set; }
    public string? ReplicationConfiguration { get; set; }
}

public class Platform : Audited, IPlatform
{
    public Guid Id { get; set; }
    public string Key { get; set; } = "";
    public string Name { get; set; } = "";
}

public class PlatformModuleVersion : Audited, IPlatformModuleVersion
{
    public Guid Id { get; set; }
    public Guid PlatformId { get; set; }
    public Guid ModuleId { get; set; }
    public string Version { get; set; } = "";
    public double ActivationCost { get; set; }
}

public class PlatformModuleVersionSetting : Audited, IPlatformModuleVersionConfiguration
{
    public Guid PlatformModuleVersionId { get; set; }
    public PlatformModuleVersionConfigurationType Type { get; set; }
    /// <summary>
    /// Configuration starts as "{}" rather than as an empty string.
    /// </summary>
    public string Configuration { get; set; } = "{}";
}

/// <summary>
/// Product does not derive from Audited either. Its Nature uses the same enum as Operation's.
/// </summary>
public class Product : IProduct
{
    public Guid Id { get; set; }
    public Nature Nature { get; set; }
    public string Name { get; set; } = "";
    public int Order { get; set; }
}

public class SupportTransaction : Audited, ISupportTransaction
{
    public Guid Id { get; set; }
    public Guid ClientId { get; set; }
    public Guid? OperationId { get; set; }
    public Guid? PlatformModuleVersionId { get; set; }
    public SupportTransactionType Type { get; set; }
    public int Time { get; set; }
    public string Description { get; set; } = "";
}

public class Ticket : Audited, ITicket
{
    public Guid Id { get; set; }
    public Guid OperationId { get; set; }
    public string? ExternalReference { get; set; }
    public Guid? InvoiceId { get; set; }
    public string Title { get; set; } = "";
    public int TimeSpent { get; set; }
    public TicketCategory Category { get; set; }
    public TicketStatus Status { get; set; }
    public TicketPriority Priority { get; set; }
    public bool CanBeInvoiced { get; set; }
    public DateTime ReportedAt { get; set; }
}

public class Transaction : Audited, ITransaction
{
    public Guid Id { get; set; }
    public Guid ClientId { get; set; }
    public Guid? OperationId { get; set; }
    public Guid? PlatformModuleVersionId { get; set; }
    public TransactionType Type { get; set; }
    public double CreditAmount { get; set; }
    public string Description { get; set; } = "";
}
