/*
 * Reports which kind of scene is active by comparing the active scene's name with names built from
 * GameRoot. IsInGame needs an exact match of state name plus scene suffix. IsInRivalsGame and
 * IsInCyrevioGame only test the name's prefix, so they also accept the state name with any suffix
 * or with none.
 */
using UnityEngine.SceneManagement;

namespace Common
{
	public static class SceneHelper
	{
		public static bool IsInMainMenu
		{
			get {
				return SceneManager.GetActiveScene().name == GameRoot.GetMainMenuScene();
			}
		}

		public static bool IsInGame 
		{
			get
			{
				string cyrevioIngame = GameRoot.UniverseGameState.CyrevioIngame.ToString() + GameRoot.GetSceneSuffix();
				string rivalIngame = GameRoot.UniverseGameState.RivalsIngame.ToString() + GameRoot.GetSceneSuffix();
				return SceneManager.GetActiveScene().name == cyrevioIngame || SceneManager.GetActiveScene().name == rivalIngame;
			}
		}

		public static bool IsInRivalsGame
		{
			get
			{
				return SceneManager.GetActiveScene().name.StartsWith(GameRoot.UniverseGameState.RivalsIngame.ToString());
			}
		}

		public static bool IsInCyrevioGame
		{
			get
			{
				return SceneManager.GetActiveScene().name.StartsWith(GameRoot.UniverseGameState.CyrevioIngame.ToString());
			}
		}

		public static bool IsInCaKScene
		{
			get
			{
				return false;
			}
		}
		
		public static bool IsInDefaultScene
		{
			get
			{
				// Matches only a scene named exactly "default"; the comparison is case-sensitive.
				return SceneManager.GetActiveScene().name == "default";
			}
		}
	}
}
