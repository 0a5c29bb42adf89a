/*
 * An operation carrying an icon URL and a flag about invoicing bugs.
 */
namespace dalrimex.Agency.Core.Domain.Operations
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IProject : IOperation
    {
        string IconUrl { get; set; }
        bool CanBugBeInvoiced { get; set; }
    }
}
