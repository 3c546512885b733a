/*
 * Turns each played game action into entries on the in-game options screen's game log panel. Start
 * registers the singleton, initializes one entry factory per game mode and subscribes to
 * UnityPlayerController's action stream. Each action is routed by whether it carries a Rivals or a
 * Cyrevio action id, then filtered against that mode's inactive list. The factory expands it into
 * entries, which get a fallback color when none is set. Clicking an almanac link on the panel
 * turns the social log off and opens that almanac entry.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.Components;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Screens.SocialLog;
using Common.Unity.GameLog;

using System.Collections.Generic;
using UnityEngine;
using Rivals.GameLogic.Model;
using Rivals.Unity.Components;
using UnityGameBase.Core.XUI;

namespace Common.Unity.UI.SocialLog {

    public class GameLog : UnityGameBase.GameComponent<GameRoot> {

        private CyrevioGameLogEntry gameLogEntries;
        private List<CyrevioGameActionId> inactiveGameActions = new List<CyrevioGameActionId>();
        private List<RivalsGameActionId> inactiveRivalsGameActions = new List<RivalsGameActionId>();
        
        /// <summary>
        /// Color given to entries whose factory left playerColor unset.
        /// </summary>
        public static Color systemActionGamelogColor = new Color(0f,0f,0f,0f);

        private CyrevioGameLogEntryFactory cyrevioGameLogEntryFactory = new CyrevioGameLogEntryFactory();
        private RivalsGameLogEntryFactory rivalsGameLogEntryFactory = new RivalsGameLogEntryFactory();

        private IngameMenu.IngameOptions.IngameOptionsScreen IngameOptionsScreen {
            get {
                return ScreenManager.Instance.GetScreen<IngameMenu.IngameOptions.IngameOptionsScreen>(
                    "IngameOptions"
                );
            }
        }

        /// <summary>
        /// Assigned in Start, so it stays null until a GameLog's Start has run.
        /// </summary>
        public static GameLog Instance { get; private set; }

        private void Start() {
            Instance = this;
            cyrevioGameLogEntryFactory.Initalize();
            rivalsGameLogEntryFactory.Initalize();
            // Passing this as owner lets OnDestroy drop the subscription through
            // RemoveSubscriptions.
            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnGameActionPlayed);

            IngameOptionsScreen.GameLogPanel.AlmanacButtonClicked += OnOpenAlmanacEntry;
        }

        public void Init() {
            if (gameLogEntries != null) {
                // Copies the list, so later changes to the entry's InactiveActions do not alter
                // the filter.
                inactiveGameActions = new List<CyrevioGameActionId>(gameLogEntries.InactiveActions);
            }
        }

        public void Clear() {
            IngameOptionsScreen.GameLogPanel.Clear();
        }

        private void OnDestroy() {
            Clear();
            if (UnityPlayerController.Instance != null) {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public void AddEntryOnGameLog(CommonGameActionState action, CommonGameState gameState) {
            if (gameState.CyrevioGameState != null) {
                // This local shadows the gameLogEntries field; the factory may return several
                // entries for a single action.
                var gameLogEntries = cyrevioGameLogEntryFactory.CreateGameLogEntries(gameState, action);
                foreach (var entry in gameLogEntries) {
                    if (!entry.playerColor.HasValue) {
                        entry.playerColor = systemActionGamelogColor;
                    }
                    IngameOptionsScreen.GameLogPanel.AddEntry(entry, entry.playerColor.Value);
                }
            }
        }

         public void AddEntryOnRivalsGameLog(CommonGameActionState action, CommonGameState gameState) {
            if (gameState.RivalsGameState != null) {
                var gameLogEntries = rivalsGameLogEntryFactory.CreateGameLogEntries(gameState, action);
                foreach (var entry in gameLogEntries) {
                    if (!entry.playerColor.HasValue) {
                        entry.playerColor = systemActionGamelogColor;
                    }
                    IngameOptionsScreen.GameLogPanel.AddEntry(entry, entry.playerColor.Value);
                }
            }
        }

        /// <summary>
        /// The id is action.PlayerId when present, otherwise the active player; in Cyrevio the
        /// start phase uses its own active-player lookup. ColorHelper then turns the id into a HUD
        /// color.
        /// </summary>
        public static Color GetPlayerDefaultColor(CommonGameActionState action, CommonGameState gameState, bool isRivals = false) {
            int id;
            if (isRivals) {
                id = gameState.RivalsGameState.MatchState.GetActivePlayerId(gameState.RivalsGameState);
                id = action.PlayerId ?? id;
            }
            else {
                if (gameState.CyrevioGameState.Match.IsStartPhase(gameState.CyrevioGameState)) {
                    id = gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState);
                } else {
                    id = gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
                }
                id = action.PlayerId ?? id;
            }
            return ColorHelper.GetHudColorBySlotId(id);
        }

        private void OnGameActionPlayed(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent) {
            // Rivals ids are checked first; an action carrying neither id adds nothing.
            if (action.CommonActionId.RivalsActionId != null) {
                // A null inactive list means nothing is filtered out.
                if (inactiveRivalsGameActions == null || !inactiveRivalsGameActions.Contains((RivalsGameActionId)action.CommonActionId.RivalsActionId)) {
                    AddEntryOnRivalsGameLog(action, delayedEvent.GameState);
                }
            }
            else if(action.CommonActionId.CyrevioActionId != null) {
                if (inactiveGameActions == null || !inactiveGameActions.Contains((CyrevioGameActionId)action.CommonActionId.CyrevioActionId)) {
                    AddEntryOnGameLog(action, delayedEvent.GameState);
                }
            }
        }

        /// <summary>
        /// The social log is switched off before jumping to the almanac entry.
        /// </summary>
        private void OnOpenAlmanacEntry(string almanacEntryId) {
            SocialLog.Instance.SetScreenState(SocialLogState.OFF, false);
            IngameOptions.Instance.GotoAlmanacEntry(almanacEntryId);
        }
    }
}
