namespace Cyrevio.GameLogic.Controllers
{
    /// <summary>
    /// The steps of an AI player's trading in its turn, in the order AIMemoryState.NextTradeState walks them:
    /// after a successful "1P for 1A" offer the next step is the bank trade of those ambivalent resources.
    /// </summary>
    public enum AITradeStates
    {
        /// <summary>
        /// Declaration order follows the walk order described above, so inserting or moving a
        /// member changes which step comes next.
        /// </summary>
        ATrade1PFor1P,
        BTrade1SFor1P,
        BBank2PFor1P,
        CTrade1PFor1ATo2AFor1P,
        CBank2AFor1P,
        DTrade2PFor1P,
        ETrade1PFor1S,
        EBank3PFor1P,
        FTrade1PFor1ATo3AFor1P,
        FBank3AFor1P,
        GTrade3PFor1P,
        GBank4PFor1P,
        HTrade1PFor1ATo4AFor1P,
        HBank4AFor1P,
        TradeCancel
    }
}
