namespace Common.Shop
{
    /// <summary>Whether a store product is used up when bought (coins) or kept.</summary>
    public enum ProductConsumableType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }
}
