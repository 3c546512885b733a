namespace Common.Shop
{
    /// <summary>The shop's categories, as the backend names them.</summary>
    public enum ProductCategoryEnum
    {
        None,
        /// <summary>
        /// Coins products are bought through the external purchase overlay; every other category
        /// goes through an in-game confirm dialog.
        /// </summary>
        Coins,
        Booster,
        Bundle,
        Expansion,
    }
}
