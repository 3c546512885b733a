/*
 * Names the in-game scene that Seafarer games load into.
 */
using System;


namespace GameHub.States
{
    public class SeafarerLoadIngameState : BaseLoadIngameState
    {
        public SeafarerLoadIngameState(string name)
            : base(name)
        {

        }

        protected override string GetIngameSceneName()
        {
            // Enum.GetName yields the member name CyrevioIngame, and the suffix from
            // GameRoot.GetSceneSuffix() is appended to it.
            string sceneName = Enum.GetName(typeof(GameRoot.UniverseGameState), GameRoot.UniverseGameState.CyrevioIngame) + GameRoot.GetSceneSuffix();

            return sceneName;
        }
    }
}
