namespace Common.IngameMenu
{
    /// <summary>The names of the in-game menu states of Cyrevio, as GameRoot registers and removes them.</summary>
    public enum CyrevioMenuStates
    {
        /// <summary>
        /// States are looked up by each member's ToString() name, so renaming a member changes the
        /// state name used.
        /// </summary>
        CyrevioIngame,
        SelectTradePlayer,
        SelectRobPlayer,
        GatheredLargestArmy,
        ReceiveLongestRoad,
        BuyDevcard,
        WinGameDefeat,
        WinGameVictory,
        ReceivedHarborMaster,
        SelectBarbarianLoseCity,
        ReceivedDefenderOfCyrevio,
        ReceivedChooseProgressCardType,
        SelectDiceValue,
        MasterMerchant,
        CommercialHarbor,
        MerchantFleetOverlay,
        SelectPlayer,
        StealProgressCard,
        ResultStatistics,
        ReductionInResources,
        WinGameByServer,
    }
}
