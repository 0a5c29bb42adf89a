/*
 * Groups the message types for fetching all operation modules: an empty command, and a get-all
 * response whose items each pair an id with module entries.
 */
using dalrimex.Bus.Saga;
using dalrimex.Agency.Core.Bus.Replication.Operations.OperationEvent;
namespace dalrimex.Agency.Core.Bus.Saga.Operations;

public static class OperationModulesGetAll
{
    public sealed record Command
    {
        public Command() 
        {
            
        }
    };
    public sealed record Response : EntityResponseGetAllBase<Data> 
    {
    };
    public sealed record Data 
    {
        public Guid Id { get; set; }
        public IEnumerable<OperationModuleDto> Modules { get; set; }
        public Data()
        {
            // Modules starts as an empty list, so a new Data can be enumerated without a null
            // check.
            Modules = new List<OperationModuleDto>();
        }
    }
}
