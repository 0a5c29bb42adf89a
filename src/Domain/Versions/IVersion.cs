/*
 * Declares a version as an Id and a Name, both settable.
 */
namespace dalrimex.Agency.Core.Domain.Versions
{
    public interface IVersion
    {
        Guid Id { get; set; }
        string Name { get; set; }
    }
}
