/*
 * Screen that shows which bonus was activated. Show fetches the references component from the
 * screen instance. One SetupActivatedBonus overload fills the coin and ticket panel; the other
 * fills the per-game icon panel. Both overloads read aaRefs, so they must be called after Show.
 */
using System;
using System.Collections.Generic;
using Common.Net;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    /// <summary>
    /// Scene objects for the screen, assigned in the inspector. One group holds the coin and ticket
    /// panel and its texts; the other holds the classic panel and one icon per game.
    /// </summary>
    public class ActivatedAltkundenbonusReferences : BaseMainMenuReferences
    {
#pragma warning disable 0649
        public GameObject classicPanel;
        public GameObject playCyrevioPanel;

        public GameObject coinsPanel;
        public LocalizedTextComponent coinsText;
        public GameObject ticketsPanel;
        public LocalizedTextComponent ticketsText;

        public GameObject cyrevioIcon;
        public GameObject sfIcon;
        public GameObject cakIcon;
        public GameObject rivalsIcon;
#pragma warning restore 0649
    }

    public class ActivatedAltkundenbonusScreen : BaseMainMenuScreen
    {
        private ActivatedAltkundenbonusReferences aaRefs;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            // Looked up after base.Show, from screenInstance.
            aaRefs = screenInstance.GetComponentInChildren<ActivatedAltkundenbonusReferences>();
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
        }

        /// <summary>
        /// A row is hidden when its amount is zero or less, but its text is still filled. For
        /// example, coinsAmount 0 and ticketsAmount 3 shows only the tickets row, reading 3.
        /// </summary>
        public void SetupActivatedBonus(int coinsAmount, int ticketsAmount)
        {
            aaRefs.playCyrevioPanel.SetActive(true);
            aaRefs.classicPanel.SetActive(false);

            aaRefs.coinsPanel.SetActive(coinsAmount > 0);
            aaRefs.coinsText.text = new LString("altkundenbonus_coins").Params(coinsAmount);

            aaRefs.ticketsPanel.SetActive(ticketsAmount > 0);
            aaRefs.ticketsText.text = new LString("altkundenbonus_tickets").Params(ticketsAmount);
        }

        /// <summary>
        /// Each icon is active exactly when its expansion is in the list; any other list values are
        /// ignored.
        /// </summary>
        public void SetupActivatedBonus(IList<ExpansionsEnum> expansions)
        {
            aaRefs.playCyrevioPanel.SetActive(false);
            aaRefs.classicPanel.SetActive(true);

            aaRefs.cyrevioIcon.SetActive(expansions.Contains(ExpansionsEnum.CyrevioBaseGame));
            aaRefs.sfIcon.SetActive(expansions.Contains(ExpansionsEnum.CyrevioSeafarer));
            aaRefs.cakIcon.SetActive(expansions.Contains(ExpansionsEnum.CyrevioCitiesAndKnights));
            aaRefs.rivalsIcon.SetActive(expansions.Contains(ExpansionsEnum.RivalsBaseGame));
        }
    }
}
