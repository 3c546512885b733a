namespace Common.Tutorials
{
    /// <summary>What a tutorial page waits for before the next page shows.</summary>
    public enum TutorialAction
    {
        READ,
        CLICK_CANDIDATE,
        CLICK_RESOURCES,
        ZOOM_TO_POSITION,
        ZOOM_TO_BUILDCOSTS,
        QUEST,
        ENABLE_BUTTON,
        AI_ACTIVATE_KNIGHT,
        GO_LAST_TUTORIAL,
    }

    /// <summary>The build menu category a tutorial page points at.</summary>
    public enum TutorialBuildingType
    {
        NONE,
    }

    /// <summary>The overlay button a tutorial page points at.</summary>
    public enum TutorialOverlayButtonType
    {
        NONE,
    }

    /// <summary>Where the tutorial window stands on the screen.</summary>
    public enum TutorialPosition
    {
        BOTTOM,
    }

    /// <summary>The menu stages that start a triggered tutorial the first time they are reached.</summary>
    public enum TriggeredTutorialStage
    {
        /// <summary>
        /// Each stage shows its tutorial at most once per session, and never again once the player
        /// chose so.
        /// </summary>
        ScenarioSelection,
        Multiplayer,
        MultiplayerRivals,
        Automatch,
        Custommatch,
    }
}

namespace Common.Tutorials
{
    /// <summary>When an in-game action tutorial starts: once its action is available, or once it is played.</summary>
    public enum ActionTriggerState
    {
        /// <summary>
        /// The trigger fires once the action can be taken.
        /// </summary>
        Available,
        /// <summary>
        /// The trigger fires only after the action has been played.
        /// </summary>
        ActionPlayed,
    }
}
