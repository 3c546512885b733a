/*
 * Lets the local player pick dice values for the Alchemist progress card. When that action becomes
 * available for the local player, OpenDiceDialog stores the action and its delayed event and
 * activates this state. Start holds the delayed event, wires the screen's white and red dice
 * callbacks to write into the action, and shows the screen. Confirming plays the edited action and
 * returns to the ingame state; End releases the delayed event, removes the confirm handler and
 * clears the stored fields.
 */
using System;

using UnityGameBase.Core.Utils;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;

using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.GameLogic.Model;
using Cyrevio.IngameMenu.Screens;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.Net;
using Common.IngameMenu.ViewControllers;
using Common.Unity.Utilities;

using UnityEngine;

namespace Common.IngameMenu
{
    public class SelectDiceValueState : BaseState
    {
        private DelayedControllerEvent delayedCall;
        private CommonGameActionState selectAction;
        private SelectDiceValueScreen screen;

        public SelectDiceValueState(string name) : base(name)
        {
            screen = ScreenManager.Instance.GetScreen<SelectDiceValueScreen>("SelectDiceValueScreen");
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_PlayProgressCard_Alchemist), this, OpenDiceDialog);
        }

        public override void Dispose()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        public override void Update()
        {
        }

        public override void Start(Action onDone = null)
        {
            // Paired with Release in End, using this as the key; Start relies on OpenDiceDialog
            // having already set delayedCall.
            delayedCall.Wait(this);

            screen.SetupScreen(ChooseWhiteDice, ChooseRedDice);
            screen.OnConfirm += ConfirmSelection;

            screen.Show(onDone);
        }

        public override void End(Action onDone = null)
        {
            delayedCall.Release(this);
            delayedCall = null;
            selectAction = null;

            // Removes the handler added in Start so that a later Start does not add a second one.
            screen.OnConfirm -= ConfirmSelection;

            screen.Hide(onDone);
        }

        private void OpenDiceDialog(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            // PlayerId.Value throws if PlayerId is null; actions for other players are ignored.
            if (actionState.PlayerId.Value == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                delayedCall = delayedEvent;
                selectAction = actionState;

                Statemachine.SetActiveState(CyrevioMenuStates.SelectDiceValue.ToString());
            }
        }

        private void ChooseWhiteDice(int diceValue)
        {
            // Each pick overwrites the previous one, and nothing is sent until ConfirmSelection.
            selectAction.CyrevioGameActionState.AsSelectDices.WhiteDice = diceValue;
        }

        private void ChooseRedDice(int diceValue)
        {
            selectAction.CyrevioGameActionState.AsSelectDices.RedDice = diceValue;
        }

        private void ConfirmSelection()
        {
            UnityPlayerController.Instance.PlayAction(selectAction);
            Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
        }
    }
}
