namespace dalrimex.Agency.Core.Domain.Products
{
    using Operations;

    /// <summary>
    /// a <c>Product</c> is an <c>Operation</c>'s family
    /// </summary>
    public interface IProduct
    {
        Guid Id { get; set; }
        /// <summary>
        /// Nature shared with operations, linking the product to its operation family.
        /// </summary>
        Nature Nature { get; set; }
        string Name { get; set; }
        int Order { get; set; }
    }
}
