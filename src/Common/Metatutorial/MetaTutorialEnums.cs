namespace Common.Metatutorial
{
    /// <summary>The condition under which a meta tutorial step starts (MetaTutorialConditions checks it); None never starts one.</summary>
    public enum MetaTutorialConditionEnum
    {
        /// <summary>
        /// Steps with None are never picked by GetNextTutorialStep. They become current only when
        /// set directly, as firstTutorial or through a button's gotoTutorial.
        /// </summary>
        None,
        PlayerHasNoName,
        PlayerHasNameButNotRegistered,
        PlayerIsNotRegistered,
        PlayerIsRegistered,
        BaseGameTutorialFinished,
        BaseGameWon,
        BaseGameLost,
        CitiesAndKnightsTutorialFinished,
        CitiesAndKnightsWon,
        CitiesAndKnightsLost,
        SeafarerTutorialFinished,
        SeafarerWon,
        SeafarerLost,
    }

    /// <summary>What a meta tutorial step or button does (MetaTutorialEffects carries it out).</summary>
    public enum MetaTutorialEffectsEnum
    {
        /// <summary>
        /// MetaTutorialButtonData keeps this in a serialized field, which Unity stores as an
        /// integer. Add new members at the end so saved values keep their meaning.
        /// </summary>
        None,
        CloseMetaTutorial,
        GotoShop,
        StartBaseGame,
        StartCaK,
        StartSeafarer,
        StartTutorialBaseGame,
        StartTutorialCaK,
        StartTutorialSeafarer,
        SetupSeafarer,
    }

    /// <summary>The main menu highlight a meta tutorial step starts with.</summary>
    public enum MetaTutorialAnimations
    {
        NONE,
        GOLD,
        SCROLLS,
        GAMEBUTTON_CYREVIO_BASE,
        GAMEBUTTON_CYREVIO_SF,
        GAMEBUTTON_CYREVIO_CAK,
        GAMEBUTTON_RIVALS,
    }
}

namespace Common.Metatutorial
{
    /// <summary>How Candamir, the meta tutorial's guide, shows himself beside its text.</summary>
    public enum CandamirState
    {
        SHOW,
        CONGRATULATIONS,
    }
}
