/*
 * Creates one BuildMenu per player when the game starts, placing each one on a side of the board
 * relative to the local player. The generator counts the menus down as each reports SetupDone,
 * then raises OnBuildMenuCreated with the player count. Awake publishes the instance through the
 * static Instance property.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;
using UnityGameBase;

namespace Cyrevio.Unity.UI {
	public class BuildMenuGenerator : GameComponent<GameRoot> {
		[SerializeField]
		private BuildMenu buildMenuPrefab;

        [SerializeField]
        private GameObject boardGameObject;

		private BuildMenu localPlayerMenu;		

		private List<int> playerList = new List<int>();
		private int playerCount;

		/// <summary>
		/// Static, so subscribers receive the player count of whichever generator's menus finished.
		/// </summary>
		public static Action<int> OnBuildMenuCreated;

		public enum EBuildMenuDirection : int {
			South = 0,
			West  = 1,
			North = 2,
			East  = 3
		}

		public static BuildMenuGenerator Instance { get; private set; }

		private void Awake() {
			Instance = this;
		}

		public void Start() {
			UnityPlayerController.Instance.WhenGameStarted( gameObject, OnStartDelegate );
		}
		
		private void OnStart(CommonGameActionState action, DelayedControllerEvent delayedEvent) {
			OnStartDelegate(delayedEvent);
		}
		
		private void OnStartDelegate(DelayedControllerEvent delayedEvent) {
            CyrevioGameUtils.ExpansionId expansion = CyrevioGameUtils.GetExpansionId(delayedEvent.CyrevioGameState.StaticState.RuleId);

            int playerId = UnityPlayerController.Instance.PlayerController.PlayerId;
            playerCount = delayedEvent.CyrevioGameState.StaticState.PlayerCount;
			for( int i = 0; i < delayedEvent.CyrevioGameState.StaticState.PlayerCount; i++ ) {
                BuildMenu newBuildMenu = Instantiate( buildMenuPrefab ) as BuildMenu;
				newBuildMenu.gameObject.transform.transform.SetParent( gameObject.transform );
				// (i + playerCount - playerId) % playerCount rotates seats so the local player's
				// own menu is South. Adding playerCount keeps the sum non-negative. With 4 players
				// and playerId 2: i=2 gives South, i=3 West, i=0 North and i=1 East.
				newBuildMenu.Setup( delayedEvent, boardGameObject, i, (EBuildMenuDirection)((i + playerCount - playerId) % playerCount), expansion );
				// The local menu is chosen by the network player index, while the direction above
				// uses the controller's PlayerId.
				if (i == CommonNetworking.Instance.LocalPlayer.Details.Index) {
					localPlayerMenu = newBuildMenu;
				}
				playerList.Add(i);
			}

		}
		
		/// <summary>
		/// Ids not in the list leave it unchanged. Once the list is empty, each further call raises
		/// the event again.
		/// </summary>
		public void SetupDone(int playerId) {
			playerList.Remove(playerId);
			if (playerList.Count <= 0 && OnBuildMenuCreated != null) {
				OnBuildMenuCreated(playerCount);
			}
		}

		public BuildMenu GetLocalPlayerMenu() {
			return localPlayerMenu;
		}
	}
}
