/*
 * Sets up Cyrevio matches on the Unity side. It creates the server game logic, registers AI
 * players and assigns their strategies, and writes the lobby settings from GameInformation into
 * the static game state. When network players are kicked, it marks their slots as permanent AI and
 * attaches AI controllers, either because this client is already the server or because it is
 * promoted to server here. Every replacement step reads the live GameState held by
 * CyrevioServer.gameLogic, so CreateGameLogic must have run first.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic;
using Common.GameLogic.Actions;
using Common.GameLogic.Communication;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Common.Unity;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase;
using Object = UnityEngine.Object;

namespace Cyrevio.Unity.Components
{
	public class CyrevioGameComponent : CommonGameComponent<CyrevioGameComponent>
	{
		public CyrevioServerComponent CyrevioServer;

		private void OnEnable()
		{
			// scenarioSettings is only filled when a UnityGameBase game exists; ConfigureGame
			// reads it when the shuffled map is enabled.
			Instance = this;

			if(UnityGameBase.Game.Instance != null)
			{
				scenarioSettings = ScenarioSetupComponent.Instance;
			}
		}

		private void OnDestroy()
		{
			if(CyrevioServer != null)
			{
				// Game logic is destroyed only if a server component is assigned.
				CyrevioServer.DestroyGameLogic();
			}
		}

		protected override GameType GetGameType()
		{
			return GameType.Cyrevio;
		}

		protected override Common.GameLogic.GameLogic CreateGameLogic(CommonGameState gameState, bool asResumedGameState)
		{
			Common.GameLogic.GameLogic gameLogic = CyrevioServer.CreateNewServer(gameState, asResumedGameState);

			// Register own GameLogic as server
			if(CyrevioServer.ShouldBeAServer())
			{
				// isServer is only ever raised here; a client stays a client until
				// ReplaceNetworkPlayerWithAIPlayer may promote it.
				isServer = true;
			}

			return gameLogic;
		}

		protected override void CreateAIPlayer(PlayerDetails player, Common.GameLogic.GameLogic gameLogic, bool asResumedGameState, bool isTutorial)
		{
			// A null IsAi counts as false, so such players get no AI connection.
			if(player.IsAi.GetValueOrDefault())
			{
				string communicationId = player.Id;
				AIDifficulty aiDifficulty = player.AiDifficulty.GetValueOrDefault();

				// On a resumed game the player and its strategy already exist in the state, so
				// only the connection below is rebuilt.
				if(!asResumedGameState)
				{
					// Always register Player if game isn't resumed
					gameLogic.CreateNewPlayer(communicationId, player.Index, PlayerType.PermanentAI, aiDifficulty);
					SetupAIStrategy(gameLogic.GameState, communicationId, player.Index);
				}

				if(isTutorial)
				{
					PlayerConnection.CreateAndAttach(communicationId, new LocalPlayerConnectionTransport(), new CyrevioTutorialAIPlayerController(), gameLogic);
				}
				else
				{
					PlayerConnection.CreateAndAttach(communicationId, new LocalPlayerConnectionTransport(), new CyrevioAIPlayerController(), gameLogic);
				}
			}
		}

		private void SetupAIStrategy(CommonGameState gs, string communicationId, int playerIndex)
		{
			CyrevioPlayerState ps = gs.CyrevioGameState.Player[playerIndex];

			// communicationId must be a name of AIPlayerNames; otherwise Enum.Parse throws
			// ArgumentException.
			AIPlayerNames playerName = (AIPlayerNames)Enum.Parse(typeof(AIPlayerNames), communicationId);
			switch(playerName)
			{
				case AIPlayerNames.Siegfried:
				case AIPlayerNames.Hildegard:
				case AIPlayerNames.Nassir:
				case AIPlayerNames.Siegfried_easy:
				case AIPlayerNames.Hildegard_easy:
				case AIPlayerNames.Nassir_easy:
				case AIPlayerNames.Siegfried_hard:
				case AIPlayerNames.Hildegard_hard:
				case AIPlayerNames.Nassir_hard:
					// The base, _easy and _hard variants of a name always share one strategy.
					ps.AiStrategy = AIStrategy.KnightForce;
					break;

				case AIPlayerNames.Vincent:
				case AIPlayerNames.Marianne:
				case AIPlayerNames.Louis:
				case AIPlayerNames.Vincent_easy:
				case AIPlayerNames.Marianne_easy:
				case AIPlayerNames.Louis_easy:
				case AIPlayerNames.Vincent_hard:
				case AIPlayerNames.Marianne_hard:
				case AIPlayerNames.Louis_hard:
					ps.AiStrategy = AIStrategy.Revenue;
					break;

				case AIPlayerNames.Lin:
				case AIPlayerNames.Jean:
				case AIPlayerNames.Lin_easy:
				case AIPlayerNames.Jean_easy:
				case AIPlayerNames.Lin_hard:
				case AIPlayerNames.Jean_hard:
					ps.AiStrategy = AIStrategy.LongestRoad;
					break;

				default:
					// Any name not listed above, for example one added to the enum later, falls
					// back to AIStrategy.Default.
					ps.AiStrategy = AIStrategy.Default;
					break;
			}
		}

		protected override void CreateNetworkAiPlayer(Common.GameLogic.GameLogic gameLogic, string communicationId, int index, bool asResumedGameState, AIDifficulty aiDifficulty)
		{
			if(!asResumedGameState)
			{
				gameLogic.CreateNewPlayer(communicationId, index, PlayerType.PermanentAI, aiDifficulty);
			}

			// Only the server runs the AI locally; a client attaches a NetworkPlayerController for
			// the same slot instead.
			if(IsServer)
			{
				PlayerConnection.CreateAndAttach(communicationId, new AIGameSparksConnectionTransport(), new CyrevioAIPlayerController(), gameLogic);
			}
			else
			{
				PlayerConnection.CreateAndAttach(communicationId, new LocalPlayerConnectionTransport(), new NetworkPlayerController(), gameLogic);
			}
		}

		public override void ReplaceNetworkPlayerWithAIPlayer(List<string> kickedPlayerIds)
		{
			CommonGameState gameState = CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState;
			List<string> remainingCommunicationIds = new List<string>();
			// This filter must run before MarkPlayerAsAI, which turns every kicked slot into
			// PermanentAI and would empty the list. Example: kicked [A, B] with B already AI gives
			// [A].
			foreach(string kickedPlayerId in kickedPlayerIds)
			{
				foreach(CommonPlayerState playerState in gameState.CommonPlayerStates)
				{
					if(playerState.CommunicationId == kickedPlayerId && gameState.CyrevioGameState.Player[playerState.SlotIdx].PlayerType != PlayerType.PermanentAI)
					{
						remainingCommunicationIds.Add(playerState.CommunicationId);
					}
				}
			}

			// Mark all CommunicationIds as AI
			MarkPlayerAsAI(kickedPlayerIds);

			if(isServer)
			{
				// An existing server attaches controllers only for the slots that were human until
				// now.
				ReplaceHumanPlayers(remainingCommunicationIds);

			}
			else if(CyrevioServer.ShouldBeAServer())
			{
				// Make current player a server
				isServer = true;

				// Start all local AIs
				ReplaceHumanPlayers(kickedPlayerIds);

				// Replace all remote clients and AIs
				List<string> remoteAIs = new List<string>();
				// After promotion, every AI listed in PlayerCollection is attached to this logic
				// too, including ones that were remote before.
				foreach(CommonPlayerState playerState in gameState.CommonPlayerStates)
				{
					if(PlayerCollection.Instance.GetAiDetailsById(playerState.CommunicationId) != null)
					{
						remoteAIs.Add(playerState.CommunicationId);
					}
				}
				ReplaceHumanPlayers(remoteAIs);
			}
		}

		private void MarkPlayerAsAI(List<string> communicationIds)
		{
			CommonGameState gameState = CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState;
			foreach(string communicationId in communicationIds)
			{
				foreach(CommonPlayerState playerState in gameState.CommonPlayerStates)
				{
					if(playerState.CommunicationId == communicationId)
					{
						gameState.CyrevioGameState.Player[playerState.SlotIdx].PlayerType = PlayerType.PermanentAI;
						// Stops at the first slot with this id; a duplicated id updates only one
						// slot.
						break;
					}
				}
			}
		}

		private void ReplaceHumanPlayers(List<string> communicationIds)
		{
			CommonGameState gameState = CyrevioGameComponent.Instance.CyrevioServer.gameLogic.GameState;
			foreach(string communicationId in communicationIds)
			{
				foreach(CommonPlayerState playerState in gameState.CommonPlayerStates)
				{
					if(playerState.CommunicationId == communicationId)
					{
						// The old connection is removed first, so the slot is never attached
						// twice.
						CyrevioGameComponent.Instance.CyrevioServer.gameLogic.RemovePlayerConnection(playerState.Id);
						AIGameSparksConnectionTransport connectionTranspoport = new AIGameSparksConnectionTransport();
						CyrevioAIPlayerController aiPlayerController = new CyrevioAIPlayerController();
						// The controller starts from a copy of the state, not from the live
						// object.
						aiPlayerController.InitForReplace(gameState.Copy(), playerState.Id);
						PlayerConnection.CreateAndAttach(communicationId, connectionTranspoport, aiPlayerController, CyrevioGameComponent.Instance.CyrevioServer.gameLogic);

						// Send possible actions to continue game
						var availableActions = ActionContext.GetPlayerActions(gameState);

						List<CommonGameActionState> playerActions = null;
						// Players with no pending actions get nothing sent and wait for the next
						// round of actions.
						if(availableActions.TryGetValue(playerState.Id, out playerActions))
						{
							connectionTranspoport.SendNewAvailableActions(playerActions);
						}
					}
				}
			}
		}

		protected override void ConfigureGame(CommonGameState gameState, GameInformation gameInfo)
		{
			int playerCount = gameInfo.GetPlayerCount(); // Get Player Count from PlayerindexById as this is playercount at game start

			gameState.CyrevioGameState.StaticState.PlayerCount = playerCount;
			gameState.CyrevioGameState.StaticState.FriendlyRobberActive = gameInfo.FriendlyRobber;
			gameState.CyrevioGameState.StaticState.DiceStackActive = gameInfo.DiceMode;
			gameState.CyrevioGameState.StaticState.RoundTimerActive = gameInfo.UseTurnTimer;
			gameState.CyrevioGameState.StaticState.RoundTime = gameInfo.TurnTime;
			gameState.CyrevioGameState.StaticState.VictoryPoints = gameInfo.VictoryPoints;
			gameState.CyrevioGameState.StaticState.UseShuffleMap = gameInfo.UseShuffleMap;

			// Takes the first element the set's enumerator yields; HashSet does not define an
			// element order.
			HashSet<string>.Enumerator enumerator = gameInfo.SelectedScenarios.GetEnumerator();
			enumerator.MoveNext();
			gameState.CyrevioGameState.StaticState.ScenarioTextKey = enumerator.Current;

			if(gameInfo.UseShuffleMap)
			{
				// Shuffling happens before colors and the start player are chosen.
				BaseShuffleMapRule.ShuffleMap(gameState, scenarioSettings.Scenario.MapShuffleMode);
			}

			// Seeded from whole seconds of Time.time; for example, 12.7 s gives seed 12.
			FastRandom fastRandom = gameState.CreateRNG((int)Time.time);
			string myId = CommonNetworking.Instance.LocalPlayer.Details.Id;
			List<string> sortedPlayerIds = new List<string>(gameInfo.SortedPlayerIds);
			// The local player is removed, so colors are generated only for the other players.
			sortedPlayerIds.Remove(myId);
			Dictionary<string, GameColor> colorDict = ColorHelper.GenerateSinglePlayerColors(fastRandom, sortedPlayerIds);
			gameState.ColorIdByPlayerId = colorDict;

			// Set random StartPlayer
			int startPlayerIndex = new System.Random().Next(playerCount);
			// Next(playerCount) returns 0 to playerCount - 1; with 4 players the index lies in
			// 0–3. It is stored in both the match state and gameInfo.
			gameState.CyrevioGameState.Match.StartPlayerId = startPlayerIndex;
			gameInfo.StartPlayer = startPlayerIndex;
		}

		/// <summary>
		/// Left empty; ConfigureGame already writes the start player.
		/// </summary>
		protected override void SetStartPlayer(CommonGameState gameState)
		{
			//Do nothing
		}

		protected override void RegisterOnNewGameStarted()
		{
			// Both the start action and the expansion's setup action count as a new game start.
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Base_StartGame), this, OnGameStarted);
			UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_SetupGame), this, OnGameStarted);
		}

		protected override void InitializeGamemodeSpecifics(CommonGameState gameState, GameInformation gameInfo)
		{
			// Do nothing for now
		}

		protected override void ReplaceHumanCommunicationId(CommonGameState gameState)
		{
			for(int i = 0; i < gameState.CommonPlayerStates.Count; i++)
			{
				// Assumes CommonPlayerStates and Player share slot indexes; every human slot gets
				// the one logged-in user id.
				if(gameState.CyrevioGameState.Player[i].PlayerType == PlayerType.Human)
				{
					gameState.CommonPlayerStates[i].CommunicationId = CommonNetworking.Instance.LocalPlayer.LoggedInUserId;
				}
			}
		}
	}
}
