/*
 * Declares the messages for fetching all versions: IdsCommand pairs with a Guid-based IdsResponse,
 * and Command pairs with a Response built from Data items.
 */
using dalrimex.Agency.Core.Domain.Versions;
using dalrimex.Bus.Saga;

namespace dalrimex.Agency.Core.Bus.Saga.Versions;

public static class VersionGetAll
{
    public sealed record IdsCommand;

    public sealed record IdsResponse : EntityResponseGetAllBase<Guid>;

    public sealed record Command;

    public sealed record Response : EntityResponseGetAllBase<Data>;

    public sealed record Data : IVersion
    {
        public Guid Id { get; set; }
        
        /// <summary>
        /// Because Name is required, every object initializer that creates Data must set it.
        /// </summary>
        public required string Name { get; set; }
    }
}
