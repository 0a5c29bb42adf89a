/*
 * Deletes each stored TClient whose id is missing from the id list in the incoming response,
 * saves, then passes the context to the next saga behavior.
 */
using Microsoft.EntityFrameworkCore;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Bus.Saga;
using dalrimex.Bus.Saga.Persistence.Base;
using MassTransit;

namespace dalrimex.Agency.Core.Bus.Saga.Clients;

public class ClientGetAllIdsActivityBase<TClient> : ActivityBase<SagaState, ClientGetAll.IdsResponse>
    where TClient : class, IClient
{
    private readonly DbContext _dbContext;

    public ClientGetAllIdsActivityBase(DbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public override async Task Execute(
        BehaviorContext<SagaState, ClientGetAll.IdsResponse> context,
        IBehavior<SagaState, ClientGetAll.IdsResponse> next)
    {
        var dbIds = await _dbContext.Set<TClient>().AsNoTracking().Select(x => x.Id).ToListAsync(context.CancellationToken);
        // Keeps ids stored locally but absent from the message: stored 1, 2, 3 and message 2 mark
        // clients 1 and 3 for removal.
        var clientsToRemove = _dbContext.Set<TClient>().Where(x => dbIds.Except(context.Message.Data).Contains(x.Id));
        _dbContext.RemoveRange(clientsToRemove);
        await _dbContext.SaveChangesAsync(context.CancellationToken);
        // Runs only after the deletions are saved.
        await base.Execute(context, next);
    }
}
