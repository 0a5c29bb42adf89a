/*
 * Applies replicated operation messages to the stored rows of TOperation, matching them by id. A
 * single message or a batch has new items mapped into fresh entities and added, while existing
 * items have the message mapped onto the tracked entity. Removal deletes by id. Each public method
 * ends with one SaveChangesAsync call, so its inserts and updates commit together.
 */
using Ardalis.Specification.EntityFrameworkCore;
using AutoMapper;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Agency.Core.Domain.Operations.Specifications;
using dalrimex.Bus.Contracts;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace dalrimex.Agency.Core.Bus.Replication.Operations;

public class OperationConsumerServiceBase<TOperation> : IOperationConsumerService
    where TOperation : class, IOperation
{
    protected readonly DbContext DbContext;
    protected readonly IMapper Mapper;

    public OperationConsumerServiceBase(DbContext dbContext, IMapper mapper)
    {
        DbContext = dbContext;
        Mapper = mapper;
    }

    /// <summary>
    /// Mapping onto the tracked entity lets change tracking find the changed columns, so no Update
    /// call is needed; the new or updated entity is returned after saving.
    /// </summary>
    public virtual async Task<IOperation> AddOrUpdateAsync<TMessage>(
        TMessage message, CancellationToken cancellationToken)
        where TMessage : IOperation
    {
        var dbEntity =
            await DbContext.Set<TOperation>()
                .WithSpecification(new OperationByIdSpec(message.Id))
                .FirstOrDefaultAsync(cancellationToken);

        IOperation entity;
        if (dbEntity == null)
        {
            entity = Mapper.Map<TOperation>(message);
            await DbContext.AddAsync(entity, cancellationToken);
        }
        else
        {
            entity = dbEntity;
            Mapper.Map(message, entity);
        }

        await DbContext.SaveChangesAsync(cancellationToken);

        return entity;
    }

    /// <summary>
    /// Returns the created entities first and the updated ones second, both saved by the single
    /// SaveChangesAsync call at the end.
    /// </summary>
    public virtual async Task<(IEnumerable<IOperation>, IEnumerable<IOperation>)>
        AddOrUpdateRangeAsync<TMessage, TData>(
        TMessage message,
        CancellationToken cancellationToken)
        where TMessage : IDataMessage<TData>
        where TData : IOperation
    {
        // One query loads every stored row whose id appears in the batch; for example, ids A, B
        // and C with only B stored yield a list holding B.
        var dbEntities =
            await DbContext.Set<TOperation>().Where(x => message.Data.Select(d => d.Id).Contains(x.Id))
                .ToListAsync(cancellationToken);

        // This query is deferred and runs again at each use, but dbEntities does not change in
        // between, so mapping and Except see the same items, A and C in the example.
        var entitiesToCreate = message.Data.Where(x => !dbEntities.Exists(y => x.Id == y.Id));
        var entitiesToCreateAfterMapping = Mapper.Map<ICollection<TOperation>>(entitiesToCreate);

        var entitiesToUpdateAfterMapping = new List<TOperation>();
        foreach (var entityToUpdate in message.Data.Except(entitiesToCreate))
        {
            // Each item left after Except has its id in dbEntities, so First finds the stored row,
            // B in the example.
            var dbEntitiesToUpdate = dbEntities.First(s => s.Id == entityToUpdate.Id);

            Mapper.Map(entityToUpdate, dbEntitiesToUpdate);

            entitiesToUpdateAfterMapping.Add(dbEntitiesToUpdate);
        }

        await DbContext.AddRangeAsync(entitiesToCreateAfterMapping, cancellationToken);
        await DbContext.SaveChangesAsync(cancellationToken);

        return (entitiesToCreateAfterMapping, entitiesToUpdateAfterMapping);
    }

    public virtual async Task<bool> RemoveAsync(Guid id, CancellationToken cancellationToken)
    {
        var dbEntity =
            await DbContext.Set<TOperation>()
                .WithSpecification(new OperationByIdSpec(id))
                .FirstOrDefaultAsync(cancellationToken);

        // A missing record is not an error, so a repeated or late delete message is consumed
        // without a fault; false tells the caller that nothing was removed.
        if (dbEntity == null)
            return false;

        DbContext.Remove(dbEntity);
        await DbContext.SaveChangesAsync(cancellationToken);

        return true;
    }
}
