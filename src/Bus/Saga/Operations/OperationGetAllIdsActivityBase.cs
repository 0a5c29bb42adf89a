/*
 * Saga activity that deletes stored TOperation rows whose ids an OperationGetAll ids response
 * omits, saves the deletion, then runs the base activity.
 */
using System.Linq.Expressions;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Bus.Saga;
using dalrimex.Bus.Saga.Persistence.Base;
using MassTransit;
using Microsoft.EntityFrameworkCore;

namespace dalrimex.Agency.Core.Bus.Saga.Operations;

public class OperationGetAllIdsActivityBase<TOperation> : ActivityBase<SagaState, OperationGetAll.IdsResponse>
    where TOperation : class, IOperation
{
    private readonly DbContext _dbContext;

    public OperationGetAllIdsActivityBase(DbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public override async Task Execute(BehaviorContext<SagaState, OperationGetAll.IdsResponse> context, IBehavior<SagaState, OperationGetAll.IdsResponse> next)
    {
        var dbIds = await _dbContext.Set<TOperation>()
            .AsNoTracking()
            .Select(x => x.Id)
            .ToListAsync(context.CancellationToken);

        // Rows are deleted when their id is stored but absent from Data: stored A, B, C against
        // message B, C, D removes A, and D is not added; an empty Data removes every row.
        var operationsToRemove = _dbContext.Set<TOperation>().Where(x => dbIds.Except(context.Message.Data).Contains(x.Id));

        _dbContext.RemoveRange(operationsToRemove);
        await _dbContext.SaveChangesAsync(context.CancellationToken);

        await base.Execute(context, next);
    }
}
