/*
 * Copies client data from bus messages into an EF Core database: rows are matched by Id, then
 * created, updated or deleted. Each method first loads any matching TClient rows, then uses
 * AutoMapper either to build new entities or to copy message fields onto the loaded ones. Each
 * method ends with a single SaveChangesAsync, so its changes are saved together.
 */
using AutoMapper;
using Ardalis.Specification.EntityFrameworkCore;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Agency.Core.Domain.Clients.Specifications;
using dalrimex.Bus.Contracts;
using Microsoft.EntityFrameworkCore;

namespace dalrimex.Agency.Core.Bus.Replication.Clients
{
    public class ClientConsumerServiceBase<TClient> : IClientConsumerService where TClient : class, IClient
    {
        protected readonly DbContext DbContext;
        protected readonly IMapper Mapper;

        public ClientConsumerServiceBase(DbContext dbContext, IMapper mapper)
        {
            DbContext = dbContext;
            Mapper = mapper;
        }

        /// <summary>
        /// Returns the saved entity, whether it was newly added or already existed.
        /// </summary>
        public virtual async Task<IClient> AddOrUpdateAsync<TMessage>(TMessage message, CancellationToken cancellationToken) where TMessage : IClient
        {
            var entity = await DbContext.Set<TClient>()
                .WithSpecification(new ClientByIdSpec(message.Id))
                .FirstOrDefaultAsync(cancellationToken);

            if (entity == null)
            {
                entity = Mapper.Map<TClient>(message);
                await DbContext.AddAsync(entity, cancellationToken);
            }
            else
            {
                // Mapping onto the tracked instance lets change tracking detect the edits, so no
                // explicit Update call is needed.
                Mapper.Map(message, entity);
            }

            await DbContext.SaveChangesAsync(cancellationToken);
            return entity;
        }

        public virtual async Task<(IEnumerable<IClient>, IEnumerable<IClient>)> AddOrUpdateRangeAsync<TMessage, TData>(TMessage message, CancellationToken cancellationToken)
            where TMessage : IDataMessage<TData> where TData : IClient
        {
            // One query loads every row whose Id appears in the message. For example, with message
            // Ids A, B and C and only B stored, A and C are added and B is updated.
            var dbEntities = await DbContext.Set<TClient>()
                    .Where(x => message.Data.Select(d => d.Id).Contains(x.Id))
                    .ToListAsync(cancellationToken);

            //extract clients from message that DOESN'T exist in database and then map them to new DB client instance
            var entitiesToAdd = Mapper.Map<ICollection<TClient>>(message.Data.Where(x => !dbEntities.Exists(y => x.Id == y.Id)));

            var entitiesToUpdate = new List<TClient>();
            // Every item left here has a matching loaded row, so First below finds one.
            foreach (var entityToUpdate in message.Data.Except(message.Data.Where(x => !dbEntities.Exists(y => x.Id == y.Id)))) //extract clients from message that already exists in database
            {
                var existingEntity = dbEntities.First(s => s.Id == entityToUpdate.Id);
                Mapper.Map(entityToUpdate, existingEntity);
                entitiesToUpdate.Add(existingEntity);
            }

            await DbContext.AddRangeAsync(entitiesToAdd, cancellationToken);
            // Inserts for the new clients and updates for the tracked ones are saved together.
            await DbContext.SaveChangesAsync(cancellationToken);
            // The first list holds the added clients and the second holds the updated ones.
            return (entitiesToAdd, entitiesToUpdate);
        }

        public virtual async Task<bool> RemoveAsync(Guid id, CancellationToken cancellationToken)
        {
            var entity = await DbContext.Set<TClient>()
                .WithSpecification(new ClientByIdSpec(id))
                .FirstOrDefaultAsync(cancellationToken);

            // A missing client is not an error, so a repeated or late delete message succeeds
            // without error; false tells the caller that nothing was removed.
            if (entity == null)
                return false;

            // Remove only marks the entity as deleted; the delete happens at SaveChangesAsync.
            DbContext.Remove(entity);
            await DbContext.SaveChangesAsync(cancellationToken);
            return true;
        }
    }
}
