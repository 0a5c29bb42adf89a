/*
 * Defines message records for listing modules: two empty command records and two responses built
 * on EntityResponseGetAllBase, one carrying Guid values and one carrying full Data rows.
 */
namespace dalrimex.Agency.Core.Bus.Saga.Modules;

using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Bus.Saga;
using System;

public static class ModuleGetAll
{
    public sealed record IdsCommand;

    public sealed record IdsResponse : EntityResponseGetAllBase<Guid>;

    public sealed record Command;

    public sealed record Response : EntityResponseGetAllBase<Data>;

    /// <summary>
    /// Object initializers must set Key, Name and Icon because they are required; Id, ProductId,
    /// Type and Order fall back to defaults when omitted.
    /// </summary>
    public sealed record Data : IModule
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public ModuleType Type { get; set; }
        public required string Key { get; set; }
        public required string Name { get; set; }
        public int Order { get; set; }
        public required string Icon { get; set; }
    }
}
