/*
 * Loads the ingame scene named after UniverseGameState.CyrevioIngame plus GameRoot's scene suffix.
 */
namespace GameHub.States
{
    public class CyrevioLoadIngameState : BaseLoadIngameState
    {
        public CyrevioLoadIngameState(string name) : base(name)
        {
        }

        protected override string GetIngameSceneName()
        {
            string sceneName = System.Enum.GetName(typeof(GameRoot.UniverseGameState), (int)GameRoot.UniverseGameState.CyrevioIngame) + GameRoot.GetSceneSuffix();
            return sceneName;
        }
    }
}
