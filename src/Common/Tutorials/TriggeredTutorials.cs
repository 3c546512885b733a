/*
 * Decides whether a triggered tutorial stage gets queued, and tracks chapter completion for each
 * expansion. ShowTutorialIfNeeded first checks the game option and finds the setup for the stage.
 * It then skips stages already shown this session or stored as never-show-again for the logged-in
 * user; otherwise it enqueues an instance on TutorialQueue. When a viewer chooses
 * never-show-again, the stage is saved through TutorialHelper. On each authentication change with
 * a valid type, the server's tutorial progress is fetched into tutorialsFinished.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase;

namespace Common.Tutorials {
    public class TriggeredTutorials : UnityGameBase.GameComponent<GameRoot> {
        const string PREFS_KEY = "neverShowAgain_triggered_";

        public static TriggeredTutorials Instance { get; private set; }

        [SerializeField]
        private List<TriggeredTutorialSetup> tutorials;
        private List<TriggeredTutorialStage> neverShowAgainTutorials = new List<TriggeredTutorialStage>();
        private List<TriggeredTutorialStage> dontShowAgainInThisSession = new List<TriggeredTutorialStage>();

        /// <summary>
        /// Each list is indexed by chapter, and true means that chapter is finished.
        /// </summary>
        private Dictionary<ExpansionsEnum, List<bool>> tutorialsFinished = new Dictionary<ExpansionsEnum, List<bool>>();

        private void Start() {
            Instance = this;
            CommonNetworking.Instance.Authentication.AuthenticationChanged += OnNewPlayer;
        }

        void OnDestroy() {
            CommonNetworking.Instance.Authentication.AuthenticationChanged -= OnNewPlayer;
        }

        void OnNewPlayer() {
            if (CommonNetworking.Instance.Authentication.AuthType == AuthenticationType.Invalid) {
                return;
            }

            CommonNetworking.Instance.GameSparksSender.SendGetTutorialProgress((List<bool> list, ExpansionsEnum type) => {
                // The callback goes through the static Instance, which Start sets before it
                // subscribes.
                Instance.SetFinishedTutorials(type, list);
            });
        }

        private static Action<List<bool>, ExpansionsEnum> bgw;

        public void ShowTutorialIfNeeded(TriggeredTutorialStage stage) {
            CyrevioUniverseGameOptions gameOptions = UnityGameBase.Game.Instance.gameOptions as CyrevioUniverseGameOptions;
            bool showTutorial = gameOptions.ShowMainMenuTutorials;
            if (showTutorial == false) {
                return;
            }

            // Find returns the first setup with a matching stage, or null when there is none, in
            // which case nothing is shown.
            TriggeredTutorialSetup setup = tutorials.Find(t => t.stage == stage);
            if (setup != null && ShouldShowTutorial(stage)) {
                setup.OnTutorialViewed += OnTutorialViewed;
                TutorialInstance instance = setup.GetTutorialInstance();
                TutorialQueue.Instance.EnqueueTutorialInstance(instance);
                // The stage is recorded at enqueue time, not when it is viewed, so it cannot be
                // queued twice in one session.
                dontShowAgainInThisSession.Add(stage);
            }
        }

        private bool ShouldShowTutorial(TriggeredTutorialStage stage) {
            // The list is reloaded from PlayerPrefs on every check, so it follows whichever user
            // is currently logged in.
            TutorialHelper.LoadNeverShowAgain(neverShowAgainTutorials, PREFS_KEY);
            return !dontShowAgainInThisSession.Contains(stage) && !neverShowAgainTutorials.Contains(stage);
        }

        private void OnTutorialViewed(TriggeredTutorialStage stage, bool neverShowAgain) {
            if (neverShowAgain) {
                TutorialHelper.SaveNeverShowAgain(stage, neverShowAgainTutorials, PREFS_KEY);
            }
        }

        public void SetFinishedTutorials(ExpansionsEnum type, List<bool> allList) {
            // A null list leaves any stored entry for that expansion unchanged.
            if (allList != null) {
                tutorialsFinished[type] = allList;
            }
        }

        public void SetChapterFinished(ExpansionsEnum type, int index) {
            if (tutorialsFinished.ContainsKey(type) == false) {
                tutorialsFinished.Add(type, new List<bool>());
            }
            List<bool> list = tutorialsFinished[type];
            // The list is padded with false up to the index, e.g. [true] with index 3 becomes
            // [true, false, false, true].
            while (list.Count <= index) {
                list.Add(false);
            }
            list[index] = true;
        }

        public List<bool> GetFinishedTutorialList(ExpansionsEnum type) {
            // Returns the stored list itself, so changes made by the caller affect it; returns
            // null when nothing is stored.
            return tutorialsFinished.ContainsKey(type) ? tutorialsFinished[type] : null;
        }
    }
}
