/*
 * Loads the ingame scene named after UniverseGameState.CyrevioIngame plus GameRoot's scene suffix,
 * the same scene the base-game load state builds.
 */
namespace GameHub.States
{
    public class CakLoadIngameState : BaseLoadIngameState
    {
        public CakLoadIngameState(string name) : base(name)
        {
        }

        protected override string GetIngameSceneName()
        {
            string sceneName = System.Enum.GetName(typeof(GameRoot.UniverseGameState), (int)GameRoot.UniverseGameState.CyrevioIngame) + GameRoot.GetSceneSuffix();
            return sceneName;
        }
    }
}
