/*
 * Builds one scoreboard row per player when the game in an in-game scene starts. Each in-game
 * scene load registers a start callback, hides the row template and clears old rows. The callback
 * clears again, then clones the template for every common player state, parents the clone here and
 * indexes it by player id.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.IngameMenu.Screens;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Common.IngameMenu.ViewControllers
{
    public class ScoreBoardController : MonoBehaviour
    {
        public GameObject scoreBoardEntryPrefab;

        private Dictionary<int, ScoreBoardEntry> scoreboardEntries = new Dictionary<int, ScoreBoardEntry>();

        private void Awake()
        {
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }

        private void OnDestroy()
        {
            SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        }

        private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (SceneHelper.IsInGame)
            {
                UnityPlayerController.Instance.WhenGameStarted(gameObject, OnStartDelegate);
                // The template is kept inactive, and OnStartDelegate activates each clone as it is
                // made.
                scoreBoardEntryPrefab.SetActive(false);

                Reset();
            }
        }
        

        protected void OnStartDelegate(DelayedControllerEvent delayedEvent)
        {
            Reset();

            if( delayedEvent.CyrevioGameState == null  || delayedEvent.GameState == null || delayedEvent.GameState.CommonPlayerStates == null )
            {
                return;
            }

            foreach (var playerState in delayedEvent.GameState.CommonPlayerStates)
            {
                GameObject scoreBoardEntry = Instantiate(scoreBoardEntryPrefab);
                scoreBoardEntry.SetActive(true);
                // Passing false keeps the clone's local layout values instead of its world
                // position.
                scoreBoardEntry.transform.SetParent(transform, false);

                ScoreBoardEntry newEntry = scoreBoardEntry.GetComponent<ScoreBoardEntry>();
                newEntry.Setup(delayedEvent.GameState, playerState);

                // Dictionary.Add throws if two player states share an id.
                scoreboardEntries.Add(playerState.Id, newEntry);
            }
        }

        private void Reset()
        {
            scoreboardEntries.Clear();

            for (int i = 0; i < transform.childCount; ++i )
            {
                Transform child = transform.GetChild(i);
                if (child != null)
                {
                    // Object.Destroy is deferred to the end of the frame, so childCount and the
                    // child indices stay stable while this loop runs.
                    UnityEngine.Object.Destroy(child.gameObject);
                }
          
            }
        }
    }
}
