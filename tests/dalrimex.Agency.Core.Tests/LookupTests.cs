/*
 * Runs the library's specifications against a real database. The test seeds three rows of each
 * entity. It then checks each by-id spec on the middle row, each by-ids spec with the first and
 * last ids and with an empty list, and OperationByClient. Each spec goes through
 * WithSpecification, which passes its criteria on to the query, so the filtering runs in the
 * database.
 */
using Ardalis.Specification.EntityFrameworkCore;
using dalrimex.Agency.Core.Domain.Clients.Specifications;
using dalrimex.Agency.Core.Domain.Contracts.Specifications;
using dalrimex.Agency.Core.Domain.Licenses.Specifications;
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.Modules.Specifications;
using dalrimex.Agency.Core.Domain.Operations.Specifications;
using dalrimex.Agency.Core.Domain.Products.Specifications;
using dalrimex.Agency.Core.Domain.Transactions.Specifications;
using Microsoft.EntityFrameworkCore;

namespace dalrimex.Agency.Core.Tests;

/// <summary>The specifications, through WithSpecification on the caller's sets.</summary>
public class LookupTests
{
    [Fact]
    public async Task Specifications_find_rows_by_id_ids_and_client()
    {
        // The database is agency_lookups, which is dropped and recreated on each run.
        await using var db = Database.Create("lookups");
        // owner is shared by several entities as a foreign id. Operations 0 and 1 get it and
        // operation 2 gets a fresh one, so OperationByClient(owner) should return only the first
        // two.
        var owner = Guid.NewGuid();
        var clients = Enumerable.Range(0, 3).Select(i => new Client { Key = "CLIENT" + i, ShortName = "c", FullName = "c" }).ToList();
        var contracts = Enumerable.Range(0, 3).Select(i => new Contract { Name = "c" + i, ClientId = owner }).ToList();
        var licenses = Enumerable.Range(0, 3).Select(_ => new License { ContractId = owner }).ToList();
        // The cast gives each of the three modules a different type, taken from enum values 0, 1
        // and 2.
        var modules = Enumerable.Range(0, 3).Select(i => new Module { ProductId = owner, Type = (ModuleType)i, Key = "M" + i, Name = "m", Order = i, Icon = "i" }).ToList();
        var products = Enumerable.Range(0, 3).Select(i => new Product { Name = "p" + i, Order = i }).ToList();
        var transactions = Enumerable.Range(0, 3).Select(_ => new Transaction { ClientId = owner }).ToList();
        var operations = Enumerable.Range(0, 3).Select(i => new Community { Key = "OP" + i, Reference = "r", Name = "o", ClientId = i < 2 ? owner : Guid.NewGuid() }).ToList();
        // No Id is set here. The checks below read the Ids back from these objects after
        // SaveChangesAsync, so they compare against whatever the save assigned.
        db.AddRange([.. clients, .. contracts, .. licenses, .. modules, .. products, .. transactions, .. operations]);
        await db.SaveChangesAsync();
        // Clearing the tracker means that the results below are built from the rows read, not from
        // the instances just saved.
        db.ChangeTracker.Clear();

        // Each check uses row 1, the middle of three. SingleAsync fails if the spec matches no row
        // or more than one.
        Assert.Equal(clients[1].Id, (await db.Set<Client>().WithSpecification(new ClientByIdSpec(clients[1].Id)).SingleAsync()).Id);
        Assert.Equal(contracts[1].Id, (await db.Set<Contract>().WithSpecification(new ContractByIdSpec(contracts[1].Id)).SingleAsync()).Id);
        Assert.Equal(licenses[1].Id, (await db.Set<License>().WithSpecification(new LicenseByIdSpec(licenses[1].Id)).SingleAsync()).Id);
        Assert.Equal(modules[1].Id, (await db.Set<Module>().WithSpecification(new ModuleByIdSpec(modules[1].Id)).SingleAsync()).Id);
        Assert.Equal(products[1].Id, (await db.Set<Product>().WithSpecification(new ProductByIdSpec(products[1].Id)).SingleAsync()).Id);
        Assert.Equal(transactions[1].Id, (await db.Set<Transaction>().WithSpecification(new TransactionByIdSpec(transactions[1].Id)).SingleAsync()).Id);
        // The row was saved as a Community but is looked up through the Operation base set, which
        // works through the Nature discriminator.
        Assert.Equal(operations[1].Id, (await db.Set<Operation>().WithSpecification(new OperationByIdSpec(operations[1].Id)).SingleAsync()).Id);

        // The by-ids forms return exactly the rows listed, and none for an empty list.
        Guid[] Listed<T>(List<T> rows, Func<T, Guid> id) => [id(rows[0]), id(rows[2])];
        // Both sides are sorted, because SQL gives no row order without ORDER BY.
        Assert.Equal(Listed(contracts, c => c.Id).Order(), (await db.Set<Contract>().WithSpecification(new ContractByIdSpec(Listed(contracts, c => c.Id))).Select(c => c.Id).ToListAsync()).Order());
        Assert.Equal(Listed(licenses, c => c.Id).Order(), (await db.Set<License>().WithSpecification(new LicenseByIdSpec(Listed(licenses, c => c.Id))).Select(c => c.Id).ToListAsync()).Order());
        Assert.Equal(Listed(modules, c => c.Id).Order(), (await db.Set<Module>().WithSpecification(new ModuleByIdSpec(Listed(modules, c => c.Id))).Select(c => c.Id).ToListAsync()).Order());
        Assert.Equal(Listed(products, c => c.Id).Order(), (await db.Set<Product>().WithSpecification(new ProductByIdSpec(Listed(products, c => c.Id))).Select(c => c.Id).ToListAsync()).Order());
        Assert.Equal(Listed(transactions, c => c.Id).Order(), (await db.Set<Transaction>().WithSpecification(new TransactionByIdSpec(Listed(transactions, c => c.Id))).Select(c => c.Id).ToListAsync()).Order());
        // An empty id list has to give no rows at all, not every row.
        Assert.Empty(await db.Set<Contract>().WithSpecification(new ContractByIdSpec([])).ToListAsync());
        Assert.Empty(await db.Set<License>().WithSpecification(new LicenseByIdSpec([])).ToListAsync());
        Assert.Empty(await db.Set<Module>().WithSpecification(new ModuleByIdSpec([])).ToListAsync());
        Assert.Empty(await db.Set<Product>().WithSpecification(new ProductByIdSpec([])).ToListAsync());
        Assert.Empty(await db.Set<Transaction>().WithSpecification(new TransactionByIdSpec([])).ToListAsync());

        // Expected: operations 0 and 1, the only two whose ClientId is owner.
        Assert.Equal(new[] { operations[0].Id, operations[1].Id }.Order(),
            (await db.Set<Operation>().WithSpecification(new OperationByClient(owner)).Select(o => o.Id).ToListAsync()).Order());
    }
}
