namespace Cyrevio.Unity.Components
{
    using GameSparks.RT;

    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using Cyrevio.GameLogic.Controllers;
    using Cyrevio.GameLogic.Game;
    using Cyrevio.GameLogic.Model;
    using Cyrevio.GameLogic.Utilities;

    using Common.GameLogic.Model;
    using Common.GameLogic.Unity;

    using UnityGameBase;

    /// <summary>
    /// Owns the local game logic. The logic is stepped from this component's Update, not by its own
    /// timing.
    /// </summary>
    public class CyrevioServerComponent : GameComponent<GameRoot>
    {
        public Common.GameLogic.GameLogic gameLogic;

        public bool EnableLogging;

        public Common.GameLogic.GameLogic CreateNewServer(CommonGameState gameState, bool asResumedGameState)
        {
            CommonGameState newGameState = null;

            // ResumeGame is only enabled, if we have a logic. We must sync with server.
            if (asResumedGameState)
            {
                newGameState = gameState.Copy();
            }
            else
            {
                // A new game is built from the given state by the setup; a resumed game starts
                // from a copy of the given state.
                newGameState = CyrevioGameLogicSetup.SetupNewGame(gameState);
            }

            this.gameLogic = new Common.GameLogic.GameLogic(newGameState, new CyrevioGameLogicExtension());
            this.gameLogic.OnLog += gameLogic_OnLog;

            // The flag is read only here. Changing EnableLogging later does not reach a logic that
            // already exists.
            this.gameLogic.EnableLogging = EnableLogging;

            // The advance of the logic is done extern.
            this.gameLogic.AdvanceLogicExternal = true;

            // Create a list of action to start at server from the last state.
            if (asResumedGameState)
            {
                this.gameLogic.CreateActionsAfterLoadGame();
            }

            return this.gameLogic;
        }

        /// <summary>
        /// Only the player connections are dropped. The gameLogic reference stays set.
        /// </summary>
        public void DestroyGameLogic()
        {
            // Disconnect logic
            if (this.gameLogic != null)
            {
                this.gameLogic.DestroyPlayerConnections();
            }
        }

        private void gameLogic_OnLog(string message)
        {
            Debug.Log("Cyrevio Server: " + message);
        }

        // Update is called once per frame
        private void Update()
        {
            // Update GameLogic with with time
            if (this.gameLogic != null)
            {
                // Runs only once CreateNewServer has set gameLogic.
                this.gameLogic.TriggerExternalUpdate();
            }
        }

        /// <summary>
        /// Requires CreateNewServer to have run. Seats are walked in index order, and the local
        /// player wins unless a human seat comes first. Example: seat 0 AI and local seat 1 gives
        /// true; seat 0 remote human gives false. With no players in the state, every seat index
        /// before the local one must be a key in PlayersInCurrentGame.
        /// </summary>
        public bool ShouldBeAServer()
        {
            int playerCount = this.gameLogic.GameState.CyrevioGameState.StaticState.PlayerCount;

            Dictionary<int, Common.Net.PlayerDetails> playersInGame = Common.Net.PlayerCollection.Instance.PlayersInCurrentGame;

            // If player are not set in common game state, then the logic is SinglePlayer and we connect
            bool isAutonomousAI = this.gameLogic.GameState.CyrevioGameState.Player.Count == 0;

            // Check  each player index for ai or player
            for (int i = 0; i < playerCount; i++)
            {
                // Stop and return true, if the player is a player and local and the first.
                if (Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index == i)
                {
                    return true;
                }
                else if (isAutonomousAI)
                {
                    // Stop and return false, if a known human player comes first.
                    if (!playersInGame[i].IsAi.GetValueOrDefault(true))
                    {
                        return false;
                    }
                }
                else
                {
                    // Stop and return false, if the client is a player and none local and the first.
                    if (this.gameLogic.GameState.CyrevioGameState.Player[i].PlayerType == PlayerType.Human)
                    {
                        return false;
                    }
                }
            }
            // Reached when the local index is not below playerCount.
            return false;
        }
    }
}
