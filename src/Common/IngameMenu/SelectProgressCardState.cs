/*
 * Shows a choice between trade, politics and science progress cards for the local player. It
 * serves both the barbarian choose-card action and the two treasure get-a-card actions. Each
 * trigger sets its own header and description keys and then calls SetupDialog, which, only for the
 * local player, stores the action and delayed event and activates the choose-card state. Start
 * holds the delayed event, wires the three buttons, shows the screen and applies the keys, and End
 * undoes this. Picking a type writes it into the action, plays it and returns to the ingame state.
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

using UnityEngine;

namespace Common.IngameMenu
{
    public class SelectProgressCardState : BaseState
    {
        private DelayedControllerEvent delayedCall;
        private CommonGameActionState selectAction;
        /// <summary>
        /// Set by the trigger handler before SetupDialog runs, so these are overwritten even when
        /// the action belongs to another player; Start reads whichever pair was set last.
        /// </summary>
        private string headerKey;
        private string descriptionKey;

        private SelectProgressCardScreen screen;

        public SelectProgressCardState(string name): base(name)
        {
            screen = ScreenManager.Instance.GetScreen<SelectProgressCardScreen>("SelectProgressCard");
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_BarbariansChooseProgressCard), this, OpenChooseProgressCardBarbarian);

            // Both treasure actions share one handler, and therefore one text pair.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard), this, OpenChooseProgressCardTreasure);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.CakSf_Treasure_GetACard), this, OpenChooseProgressCardTreasure);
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
            // Paired with Release in End, using this as the key; delayedCall must already have
            // been set by SetupDialog.
            delayedCall.Wait(this);

            screen.PressTradeButton += SelectTrade;
            screen.PressPoliticButton += SelectPolitic;
            screen.PressScienceButton += SelectScience;

            screen.Show(onDone);

            screen.Header.Key = headerKey;
            screen.Description.Key = descriptionKey;
        }

        public override void End(Action onDone = null)
        {
            delayedCall.Release(this);
            delayedCall = null;
            selectAction = null;

            // Removes exactly the three handlers added in Start, so repeated visits do not stack
            // them.
            screen.PressTradeButton -= SelectTrade;
            screen.PressPoliticButton -= SelectPolitic;
            screen.PressScienceButton -= SelectScience;

            screen.Hide(onDone);
        }

       
        private void OpenChooseProgressCardTreasure(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            headerKey = "sf_treasure_choose_progresscard_header";
            descriptionKey = "sf_treasure_choose_progresscard_description";
        
            SetupDialog(actionState, delayedEvent);
        }

        private void OpenChooseProgressCardBarbarian(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            headerKey = "cak_barbar_choose_card_headline";
            descriptionKey = "cak_barbar_choose_card_description";

            SetupDialog(actionState, delayedEvent);
        }

        private void SetupDialog(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            // PlayerId.Value throws if PlayerId is null.
            if (actionState.PlayerId.Value == CommonNetworking.Instance.LocalPlayer.Details.Index)
            {
                delayedCall = delayedEvent;
                selectAction = actionState;

                //Open Dialog
                Statemachine.SetActiveState(CyrevioMenuStates.ReceivedChooseProgressCardType.ToString());
            }
        }

        private void SelectPolitic()
        {
            SelectType(CityImprovementType.Politics);
        }

        private void SelectTrade()
        {
            SelectType(CityImprovementType.Trade);
        }

        private void SelectScience()
        {
            SelectType(CityImprovementType.Science);
        }

        private void SelectType(CityImprovementType cardType)
        {
            // A type with no card in ProgressCards is ignored: nothing is played and the dialog
            // stays open. Example: if ProgressCards[Science] is null, pressing science does
            // nothing and the player must choose another button.
            if (selectAction.CyrevioGameActionState.AsChooseProgressCard.ProgressCards[cardType] != null)
            {
                selectAction.CyrevioGameActionState.AsChooseProgressCard.SelectedType = cardType;

                // The action is played with SelectedType already set, before the state switch.
                UnityPlayerController.Instance.PlayAction(selectAction);

                Statemachine.SetActiveState(CyrevioMenuStates.CyrevioIngame.ToString());
            }
        }
    }
}
