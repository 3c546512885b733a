/*
 * Fills in a player-selection HUD button. SetupPlayer sets the name, the slot-based colours and
 * the resource, victory-point and card counts. SetImageState swaps the status sprite between ok,
 * cancel and wait. SetupPlayer resets the stored state to Confirm but leaves the sprite alone; the
 * sprite changes only through SetImageState. Optional references (name background, status image,
 * count texts) are skipped when they are not assigned.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Cyrevio.GameLogic.Utilities;
using UnityGameBase;

namespace Cyrevio.Unity.UI.Hud
{
    public class SelectPlayerButton : GameComponent<GameRoot>
    {
        [SerializeField]
        private UnityGameBase.Core.XUI.Button button;

        [SerializeField]
        private Sprite spriteOk;

        [SerializeField]
        private Sprite spriteCancel;

        [SerializeField]
        private Sprite spriteWait;

        [SerializeField]
        private UnityGameBase.Core.XUI.Image showImage;

        [SerializeField]
        private UnityGameBase.Core.XUI.Image nameBackgroundImage;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent nameField;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent resourcesAmount;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent victoryPointsAmount;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent cardsAmount;

        [SerializeField]
        private UnityGameBase.Core.XUI.Image[] colorImages;

        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent[] colorTexts;

        private PlayerSelectButtonState state;

        public UnityGameBase.Core.XUI.Button Button
        {
            get
            {
                return button;
            }
        }

        public void SetupPlayer(string name, int slotIdx, int victorypoints, int resAmount, int cards)
        {
            // The name background uses the HUD colour at half alpha, while the colour images and
            // texts use the separate player-button colour.
            Color color = ColorHelper.GetHudColorBySlotId(slotIdx);
            color.a = 0.5f;

            if (nameBackgroundImage != null)
            {
                nameBackgroundImage.color = color;
            }

            nameField.text = name;

            Color hudColor = ColorHelper.GetPlayerButtonColorBySlotId(slotIdx);

            foreach (UnityGameBase.Core.XUI.Image image in colorImages)
            {
                image.color = hudColor;
            }

            foreach (UnityGameBase.Core.XUI.LocalizedTextComponent txt in colorTexts)
            {
                txt.color = hudColor;
            }

            if (showImage != null)
            {
                showImage.preserveAspect = true;
            }

            state = PlayerSelectButtonState.ButtonState_Confirm;

            SetText(resourcesAmount, resAmount);
            SetText(victoryPointsAmount, victorypoints);
            SetText(cardsAmount, cards);
        }

        /// <summary>
        /// State values other than the three handled leave the current sprite unchanged but are
        /// still stored.
        /// </summary>
        public void SetImageState(PlayerSelectButtonState newState)
        {
            state = newState;

            if (showImage != null)
            {
                switch (state)
                {
                    case PlayerSelectButtonState.ButtonState_Confirm:
                        showImage.sprite = spriteOk;
                        break;
                    case PlayerSelectButtonState.ButtonState_Denied:
                        showImage.sprite = spriteCancel;
                        break;
                    case PlayerSelectButtonState.ButtonState_Pending:
                        showImage.sprite = spriteWait;
                        break;
                }
            }
        }

        /// <summary>
        /// Unassigned count fields are skipped, so a button can omit any of the three counts.
        /// </summary>
        private void SetText(UnityGameBase.Core.XUI.LocalizedTextComponent text, int amount)
        {
            if (text != null)
            {
                text.text = amount.ToString();
            }
        }
    }
}
