/*
 * Creates and drives the game logic for a match. CreateNewServer either copies a saved state or
 * builds a fresh one through the game setup. It then wraps that state in a GameLogic with the
 * Rivals extension, hooks logging and enables external advancing. Update triggers an external step
 * every frame while gameLogic is set.
 */
using Rivals.Unity;
using Rivals.Unity.AI;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Unity.Utilities;

using UnityEngine;
using UnityGameBase;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Game;

namespace Rivals.Unity.Components
{
    public class RivalsServerComponent : GameComponent<GameRoot>
    {
        public Common.GameLogic.GameLogic gameLogic;
        public bool EnableLogging = false;

        public Common.GameLogic.GameLogic CreateNewServer(CommonGameState gameState, bool asResumedGameState)
        {
            CommonGameState defaultCyrevioGameState = null;
            if(asResumedGameState)
            {
                // The AI manager and the principality component are loaded from this copy, the
                // same object handed to the new GameLogic below.
                defaultCyrevioGameState = gameState.Copy();

                RivalsAIManager.Instance.LoadFromGameState(defaultCyrevioGameState);
                RivalsPrincipalitysComponent.Instance.LoadFromGame(defaultCyrevioGameState.RivalsGameState);
            }
            else
            {
                defaultCyrevioGameState = RivalsGameLogicSetup.SetupNewGame(gameState);
            }

            gameLogic = new Common.GameLogic.GameLogic(defaultCyrevioGameState, new RivalsGameLogicExtension());
            gameLogic.OnLog += gameLogic_OnLog;
            gameLogic.EnableLogging = this.EnableLogging;
            gameLogic.AdvanceLogicExternal = true;

            // For a resumed game, actions are recreated only after the GameLogic object has been
            // constructed, since CreateActionsAfterLoadGame is a call on it.
            if (asResumedGameState)
            {
                gameLogic.CreateActionsAfterLoadGame();
            }

            return gameLogic;
        }

        private void gameLogic_OnLog(string message)
        {
            Debug.Log("Rivals Server: " + message);
        }

        /// <summary>
        /// Only player connections are torn down; the gameLogic field keeps its reference, so
        /// Update keeps calling it afterwards.
        /// </summary>
        public void DestroyGameLogic()
        {
            if(gameLogic != null)
            {
                gameLogic.DestroyPlayerConnections();
            }
        }

        private void Update()
        {
            if(gameLogic != null)
            {
                gameLogic.TriggerExternalUpdate();
            }
        }
    }
}
