using System;
using GameHub.States;

namespace Common.Metatutorial
{
    /// <summary>A button of a meta tutorial step: its text, its effect, and the step or menu state it leads to.</summary>
    [Serializable]
    public class MetaTutorialButtonData
    {
        public string textKey;
        public MetaTutorialEffectsEnum effect;
        /// <summary>
        /// When set, a click makes this step current. If it is lastTutorial, the tutorial ends.
        /// </summary>
        public MetaTutorialStep gotoTutorial;
        public GameHubMenuStates gotoState = GameHubMenuStates.Invalid;
    }
}
