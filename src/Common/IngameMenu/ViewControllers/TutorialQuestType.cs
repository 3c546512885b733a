namespace Common.IngameMenu.ViewControllers
{
    /// <summary>The task a tutorial quest asks the player to do.</summary>
    public enum TutorialQuestType
    {
        /// <summary>
        /// ShowTutorialQuestUIElement starts its quests with this type.
        /// </summary>
        UI,
        Build,
        Candidate,
        Move,
        Trade_Bank,
        Trade_Player,
        Devcard_Buy,
        Devcard_Play,
        City_Improvement,
        Knight_Activate,
        Knight_Move,
        Knight_Upgrade,
    }
}
