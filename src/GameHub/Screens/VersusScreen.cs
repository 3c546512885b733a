/*
 * Builds the pre-match loading view, with one player frame per entry in the list handed to Setup.
 * Setup only stores the game, players and expansion. Show then clears old frames, fills the
 * headline with a hint, picks a grid layout and creates the frames. ScreenIsFinished stays false
 * until every frame's loader has finished. FinishLoadingQuickly makes every frame end its loader
 * early.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;

namespace GameHub.Screens
{
    public class VersusScreen : Common.Screens.BaseLoadingScreen
    {
        private GameInformation gameInfo;
        private ExpansionsEnum expansion;
        private List<PlayerDetails> players = new List<PlayerDetails>();
        /// <summary>
        /// Maps each player's position in the list to its frame, and is rebuilt on every Show.
        /// </summary>
        private Dictionary<int, VsPlayerPanel> panels = new Dictionary<int, VsPlayerPanel>();
        private HeadlinePanel headlinePanel;
        private GridLayoutGroup gridLayout;

        public override bool ScreenIsFinished
        {
            get
            {
                // Returns true when there are no frames at all.
                foreach (VsPlayerPanel panel in panels.Values)
                {
                    if (!panel.IsLoaderFinished())
                        return false;
                }

                return true;
            }
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);

            // Clears the frames left by an earlier Show before new ones are added to the same
            // layout.
            RemoveFrames();

            var refs = screenInstance.GetComponentInChildren<VersusReferences>();
            headlinePanel = screenInstance.GetComponentInChildren<HeadlinePanel>();
            headlinePanel.Setup(gameInfo, new LString("loadingscreen_hint_prefix") + "\n\r" + Common.Screens.LoadingScreen.GetNextHint());

            // For example 1024x768 gives 1.33, and with five or more players the layout6_4To3 grid
            // is used. 1920x1080 gives 1.78, so the grid is hlg[players.Count - 1], such as hlg[2]
            // for three players.
            float aspect = (float)Screen.width / (float)Screen.height;
            bool aspectIs16To9 = aspect < 1.4f;
            gridLayout = aspectIs16To9 && players.Count >= 5 ? refs.layout6_4To3 : refs.hlg[players.Count - 1];

            for (int i = 0; i < players.Count; i++)
            {
                GameObject prefab = UnityEngine.Object.Instantiate(refs.versusFrameObject);
                prefab.name = prefab.name + " " + i;
                prefab.transform.SetParent(gridLayout.transform);
                prefab.transform.localScale = Vector3.one;
                var panel = prefab.GetComponent<VsPlayerPanel>();
                panels.Add(i, panel);

                if (panel != null)
                {
					// Each frame gets its own random duration between 3 and 8 seconds, so the
					// frames finish at different times.
					float loadTime = UnityEngine.Random.Range(3f, 8f);
                    panel.Setup(gameInfo, players[i], expansion, loadTime);
                }
            }
        }

        public void RemoveFrames()
        {
            VsPlayerPanel[] players = screenInstance.GetComponentsInChildren<VsPlayerPanel>();

            foreach (VsPlayerPanel panel in players)
            {
                // Unity's Destroy takes effect at the end of the frame, but the panels map is
                // cleared right away, so ScreenIsFinished no longer counts these frames.
                GameObject.Destroy(panel.gameObject);
            }

            panels.Clear();
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
        }

        public void Setup(GameInformation gi, List<PlayerDetails> plist, ExpansionsEnum exp)
        {
            gameInfo = gi;
            players = plist;
            expansion = exp;
        }

        public void FinishLoadingQuickly(string playerId)
        {
            // Ends the loader of every frame, whatever playerId is passed.
            foreach (VsPlayerPanel panel in panels.Values)
            {
                panel.FinishLoader();
            }
        }
    }
}
