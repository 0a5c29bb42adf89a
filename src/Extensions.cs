/*
 * Maps the agency domain enums to PostgreSQL enum types on two layers. The first mapping is on the
 * Npgsql data source builder, so the driver can read and write the values. The second is on the EF
 * Core Npgsql options, so the model uses the database enum types. Both methods map the same nine
 * enums under the same default schema, and the two lists must stay in step.
 */
using dalrimex.Agency.Core.Domain.Contracts;
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Domain.PlatformModuleVersionConfigurations;
using dalrimex.Agency.Core.Domain.SupportTransactions;
using dalrimex.Agency.Core.Domain.Tickets;
using dalrimex.Agency.Core.Domain.Transactions;
using dalrimex.Core.Extensions.Persistence;
using Npgsql;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;

namespace dalrimex.Agency.Core;

public static class Extensions
{
    /// <summary>
    /// Registers enums of the Core Class Library.
    /// </summary>
    /// <param name="builder">The <see cref="NpgsqlDataSourceBuilder" /> to configure.</param>
    /// <param name="schema">The agency schema name.</param>
    public static void RegisterAgencyEnums(this NpgsqlDataSourceBuilder builder, string schema = "agency")
    {
        // The schema and type name are joined first, and the whole qualified string then goes
        // through ToSnakeCase. With the default schema, the input here is "agency.Nature".
        builder.MapEnum<Nature>($"{schema}.Nature".ToSnakeCase());
        builder.MapEnum<TransactionType>($"{schema}.TransactionType".ToSnakeCase());
        builder.MapEnum<SupportTransactionType>($"{schema}.SupportTransactionType".ToSnakeCase());
        builder.MapEnum<ClientServiceLevel>($"{schema}.ClientServiceLevel".ToSnakeCase());
        builder.MapEnum<ModuleMode>($"{schema}.ModuleMode".ToSnakeCase());
        builder.MapEnum<PlatformModuleVersionConfigurationType>($"{schema}.PlatformModuleVersionConfigurationType".ToSnakeCase());
        builder.MapEnum<TicketCategory>($"{schema}.TicketCategory".ToSnakeCase());
        builder.MapEnum<TicketStatus>($"{schema}.TicketStatus".ToSnakeCase());
        builder.MapEnum<TicketPriority>($"{schema}.TicketPriority".ToSnakeCase());
    }

    /// <summary>
    /// Registers entity framework enums of the Core Class Library.
    /// </summary>
    /// <param name="builder">The <see cref="NpgsqlDbContextOptionsBuilder" /> to configure.</param>
    /// <param name="schema">The agency schema name.</param>
    public static void MapAgencyEnums(this NpgsqlDbContextOptionsBuilder builder, string schema = "agency")
    {
        // Here only the type name is snake-cased, and the schema is passed unchanged as a separate
        // argument. A new enum must be added to both methods with matching names.
        builder.MapEnum<Nature>("Nature".ToSnakeCase(), schema);
        builder.MapEnum<TransactionType>("TransactionType".ToSnakeCase(), schema);
        builder.MapEnum<SupportTransactionType>("SupportTransactionType".ToSnakeCase(), schema);
        builder.MapEnum<ClientServiceLevel>("ClientServiceLevel".ToSnakeCase(), schema);
        builder.MapEnum<ModuleMode>("ModuleMode".ToSnakeCase(), schema);
        builder.MapEnum<PlatformModuleVersionConfigurationType>("PlatformModuleVersionConfigurationType".ToSnakeCase(), schema);
        builder.MapEnum<TicketCategory>("TicketCategory".ToSnakeCase(), schema);
        builder.MapEnum<TicketStatus>("TicketStatus".ToSnakeCase(), schema);
        builder.MapEnum<TicketPriority>("TicketPriority".ToSnakeCase(), schema);
    }
}
