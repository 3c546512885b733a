namespace Common.Promotion
{
    /// <summary>
    /// The server's answer to a promotion code ("promotionResults").
    /// </summary>
    public enum PromotionCodeResults
    {
        /// <summary>
        /// These numbers must match the server's result codes; never renumber them.
        /// </summary>
        UNKNOWN_ERROR = 0,
        SUCCESSFULL_ACTIVATION = 1,
        ALREADY_ACTIVATED = 2,
        KEY_NOT_EXISTS = 3,
        KEY_IS_NOT_VALID = 4,
    }
}
