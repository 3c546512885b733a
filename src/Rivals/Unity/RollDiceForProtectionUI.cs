/*
 * Shows the outcome of a protection die roll for five seconds. The panel displays the die sprite
 * and a localized message naming the inactive player, chosen by whether protection was granted.
 * The delayed controller event is held for that whole time and released when the panel closes.
 */
using Common.GameLogic.Controllers;
using Common.Net;
using Common.Unity.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Image = UnityGameBase.Core.XUI.Image;

namespace Rivals.Unity
{
    public class RollDiceForProtectionUI : Common.Unity.Utilities.MonoBehaviourSingleton<RollDiceForProtectionUI>
    {
        [Header("Components:")]
        public GameObject panel;
        public Image dieImage;
        public LocalizedTextComponent infoText;

        public const float displayWaitTime = 5f;

        private const string stringProtectionSuccessful = "rivals_gamelog_EOT_ProtectionAgainstActionCards";
        private const string stringProtectionFailed = "rivals_gamelog_EOT_ProtectionAgainstActionCards_failed";

        public void ShowPanelForValues(int dieValue, bool doesGrantProtection, DelayedControllerEvent delayedEvent)
        {
            // The message names the inactive player, whose display name is looked up by the
            // communication id in that player's common state.
            var inactivePlayerId = delayedEvent.RivalsGameState.MatchState.GetInactivePlayerId(delayedEvent.RivalsGameState);
            var playerName = Common.Net.PlayerCollection.Instance.GetNameById(delayedEvent.GameState.CommonPlayerStates[inactivePlayerId].CommunicationId);

            var infoStringInput = new LString(doesGrantProtection ? stringProtectionSuccessful : stringProtectionFailed);
            infoText.text = infoStringInput.Params(playerName);

            // Die values start at 1 and the sprite list starts at 0, so a roll of 6 uses sprite
            // index 5. Out-of-range values produce a null sprite.
            int dieIndex = dieValue - 1;
            dieImage.sprite = RivalsDicesComponent.Instance.GetSpriteForRolledDiceIndex(dieIndex);

            this.panel.SetActive(true);
            // This Wait and the Release in the timer callback keep the event held for as long as
            // the panel is shown.
            delayedEvent.Wait(this);

            AnimationManager.Instance.WaitForSecondsAndCallAction(displayWaitTime, () =>
            {
                this.panel.SetActive(false);
                delayedEvent.Release(this);
            });
        }
    }
}
