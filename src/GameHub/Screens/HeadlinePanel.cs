/*
 * Fills a match headline from a GameInformation: a label for how the match was made, an expansion
 * label, a map label and a hint line. When exactly one expansion is selected, its colour tints the
 * three labels and the header line. With several, the expansion label switches to a shared
 * "diverse" text and the tints keep whatever an earlier Setup left. The map label follows the same
 * one-versus-many rule.
 */
using System.Collections.Generic;
using Common.GameLogic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Headline panel.
    /// </summary>
    public class HeadlinePanel : MonoBehaviour
    {
        /// <summary>
        /// The custom game label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent customGameTypePanel = null;

        /// <summary>
        /// The expansion label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent expansionPanel = null;

        /// <summary>
        /// The name of the map.
        /// </summary>
        [SerializeField] private LocalizedTextComponent mapNamePanel = null;

        /// <summary>
        /// The hint label.
        /// </summary>
        [SerializeField] private LocalizedTextComponent hintPanel = null;

        /// <summary>
        /// The header line.
        /// </summary>
        [SerializeField] private Image headerLine = null;

        /// <summary>
        /// The base game color.
        /// </summary>
        [SerializeField] private Color cyrevioColor;

        /// <summary>
        /// The seafarer color.
        /// </summary>
        [SerializeField] private Color seafarerColor;

        /// <summary>
        /// The cities and knights color.
        /// </summary>
        [SerializeField] private Color cakColor;

        /// <summary>
        /// The rivals color.
        /// </summary>
        [SerializeField] private Color rivalsColor;

        /// <summary>
        /// Setup the specified gameInfo.
        /// </summary>
        /// <param name="gameInfo">Game info.</param>
        public void Setup(GameInformation gameInfo, string hint)
        {
            // Match types other than these four leave the type label's text as it was.
            switch (gameInfo.Match)
            {
                case MatchType.AUTO_MATCH:
                    customGameTypePanel.text = new LString("mainmenu_select_automatch_btn");
                    break;
                case MatchType.CUSTOM_MATCH:
                    customGameTypePanel.text = new LString("mainmenu_select_custommatch_btn");
                    break;
                case MatchType.QUICK_MATCH:
                    customGameTypePanel.text = new LString("mainmenu_select_quickmatch_btn");
                    break;
                case MatchType.SINGLEPLAYER:
                    customGameTypePanel.text = new LString("mainmenu_select_singleplayer_btn");
                    break;
            }

            Color expColor;
            // The count is checked first because a HashSet has no index; with exactly one entry, a
            // single MoveNext puts that entry in Current.
            if (gameInfo.SelectedExpansions.Count == 1)
            {
                HashSet<ExpansionsEnum>.Enumerator e = gameInfo.SelectedExpansions.GetEnumerator();
                e.MoveNext();

                // The rivals colour is the fallback for any expansion that none of the three cases
                // below matches.
                expColor = rivalsColor;
                switch (e.Current)
                {
                    case ExpansionsEnum.CyrevioBaseGame:
                        expColor = cyrevioColor;
                        break;
                    case ExpansionsEnum.CyrevioSeafarer:
                        expColor = seafarerColor;
                        break;
                    case ExpansionsEnum.CyrevioCitiesAndKnights:
                        expColor = cakColor;
                        break;
                }

                // Tinting happens only in this branch; with zero or several expansions no colour
                // is assigned, so colours from a previous call remain.
                customGameTypePanel.color = expColor;
                expansionPanel.color = expColor;
                mapNamePanel.color = expColor;
                headerLine.color = expColor;

                expansionPanel.text = Expansions.GetLocaForExpansionsEnum(e.Current);
            }
            else
            {
                // The same key serves both the expansion label and the map label when there is no
                // single choice.
                expansionPanel.text = new LString("match_diverse_scenarios_expansions");
            }

            if (gameInfo.SelectedScenarios.Count == 1)
            {
                HashSet<string>.Enumerator e = gameInfo.SelectedScenarios.GetEnumerator();
                e.MoveNext();

                // The scenario id becomes part of the key: an id "abc" looks up
                // "mainmenu_scenario_abc".
                LString scenarioString = new LString("mainmenu_scenario_" + e.Current);

                mapNamePanel.text = scenarioString;
            }
            else
            {
                mapNamePanel.text = new LString("match_diverse_scenarios_expansions");
            }

            // The hint is assigned as given rather than wrapped in an LString, so no key lookup
            // happens for it here.
            hintPanel.text = hint;
        }
    }
}
