namespace dalrimex.Agency.Core.Domain.Operations
{
    /// <summary>
    /// An operation of nature Community; it has no members of its own.
    /// </summary>
    public interface ICommunity : IOperation
    {
    }
}
