namespace Common.Promotion
{
    /// <summary>
    /// What a promotion's feature grants (its "valueType"), as the server groups the running ones.
    /// </summary>
    public enum PromotionFeatureTypes
    {
        /// <summary>
        /// Parsed by name from "valueType" and case-sensitive, so names must match the server
        /// exactly.
        /// </summary>
        Offer,
        XPBoost,
        Expansion,
    }
}
