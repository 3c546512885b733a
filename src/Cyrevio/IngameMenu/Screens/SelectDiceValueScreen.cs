/*
 * Lets the player pick a value from 1 to 6 for the red die and for the white die. Each pick is
 * reported through the callbacks set by SetupScreen, and the confirm click is reported through
 * OnConfirm. Show attaches one listener per toggle and then switches on the first toggle of each
 * row. Hide removes those listeners and the confirm listener.
 */
using System;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using Common.GameLogic.Controllers;
using Cyrevio.Unity.UI.Trade;
using Cyrevio.GameLogic.Utilities;
using Cyrevio.Unity.UI.Hud;

namespace Cyrevio.IngameMenu.Screens
{
    public class SelectDiceValueScreen : BaseScreen
    {
        Action<int> onSelectRedDice;
        Action<int> onSelectWhiteDice;

        public event Action OnConfirm;
        SelectDiceValueReferences refs;

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<SelectDiceValueReferences>();
            // Toggle i stands for die value i + 1, so each row needs at least six toggles.
            for (int i = 0; i < 6; i++)
            {
                InitializeDiceRedButton(refs.redDice[i], i + 1);
                InitializeDiceWhiteButton(refs.whiteDice[i], i + 1);
            }
            // Runs after the listeners are attached, so both rows start on value 1.
            refs.redDice[0].SetToggleIsOn(true, true);
            refs.whiteDice[0].SetToggleIsOn(true, true);
            refs.confirmButton.onClick.AddListener(OnConfirmClicked);
        }

        public override void Hide(Action onDone = null)
        {
            refs.confirmButton.onClick.RemoveListener(OnConfirmClicked);
            for (int i = 0; i < 6; i++)
            {
                // RemoveAllListeners also drops any other listeners attached to these toggles.
                refs.redDice[i].onValueChanged.RemoveAllListeners();
                refs.whiteDice[i].onValueChanged.RemoveAllListeners();
            }
            base.Hide(onDone);
        }

        /// <summary>
        /// Parameter order is white then red. Both are called without a null check, so set them
        /// before Show.
        /// </summary>
        public void SetupScreen(Action<int> selectWhite, Action<int> selectRed)
        {
            onSelectRedDice = selectRed;
            onSelectWhiteDice = selectWhite;
        }

        private void InitializeDiceRedButton(Toggle button, int diceValue)
        {
            button.onValueChanged.AddListener
                (
                    isChecked =>
                    {
                        // Only the toggle being switched on reports its value; switching off is
                        // ignored.
                        if (isChecked)
                            onSelectRedDice(diceValue);
                    }
                );
        }

        private void InitializeDiceWhiteButton(Toggle button, int diceValue)
        {
            button.onValueChanged.AddListener
                (
                    isChecked =>
                    {
                        if (isChecked)
                            onSelectWhiteDice(diceValue);
                    }
                );
        }

        private void OnConfirmClicked()
        {
            if (OnConfirm != null) OnConfirm();
        }
    }
}
