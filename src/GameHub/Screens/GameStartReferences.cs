/*
 * Holds the inspector-assigned game buttons and highlight animators for `GameStartPanel`.
 */
using UnityEngine;

namespace GameHub.Screens
{
	public class GameStartReferences : BaseMainMenuReferences
	{
		public MainMenuGameButton[] gameButtons;
		public Animator[] gameHighlights;
	}
}
