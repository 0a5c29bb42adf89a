/*
 * Declares the operation natures and adds a reference string to the partial operation interface.
 */
namespace dalrimex.Agency.Core.Domain.Operations
{
    using dalrimex.Core.Interfaces.Entity;

    public enum Nature
    {
        Event,
        Community,
        Project,
    }

    public partial interface IOperation : IExternalReference, IAuditable
    {
        string Reference { get; set; }
    }
}
