/*
 * Maps keyboard submit, cancel and next-player commands onto in-game UI, subscribing in Start and
 * unsubscribing in OnDestroy. Each handler does nothing in a Rivals game. Submit and cancel try
 * targets in a fixed priority: an open overlay, then the confirm or cancel build button, then the
 * visible trade board's OK or Cancel button if it is interactable. Cancel first deselects a card
 * or zooms out a fan. Next player presses the turn button only while no card fan has a selection.
 */
using UnityEngine;

public class IngameKeyboardInput : MonoBehaviour
{
    private void Start()
    {
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnSubmitCommand += OnSubmitCommand;
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnCancelCommand += OnCancelCommand;
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnNextPlayer += OnNextPlayer;
    }

    private void OnDestroy()
    {
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnSubmitCommand -= OnSubmitCommand;
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnCancelCommand -= OnCancelCommand;
        Common.Unity.Utilities.MonoBehaviourSingleton<Common.Unity.KeyboardInputHandler>.Instance.OnNextPlayer -= OnNextPlayer;
    }

    private void OnSubmitCommand()
    {
        if (Common.SceneHelper.IsInRivalsGame)
            return;

        // Only the first matching target reacts, so an open overlay takes submit even while a
        // build could be confirmed.
        if (Common.Screens.OverlayGenerator.Instance.IsShowingAnyOverlay())
        {
            Common.Screens.OverlayGenerator.Instance.InvokeConfirmAction();
        }
        else if (Cyrevio.Unity.UI.Buttons.CyrevioButtonBase<Cyrevio.Unity.UI.Buttons.CyrevioConfirmBuildButton>.Instance.IsButtonEnabled)
        {
            Cyrevio.Unity.UI.Buttons.CyrevioButtonBase<Cyrevio.Unity.UI.Buttons.CyrevioConfirmBuildButton>.Instance.InvokeButtonAction();
        }
        else if (Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.IsBoardVisible && Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.UiReferences.OkButton.IsInteractable())
        {
            // Invoking onClick runs the button's listeners the same way a click would.
            Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.UiReferences.OkButton.onClick.Invoke();
        }
    }

    private void OnCancelCommand()
    {
        if (Common.SceneHelper.IsInRivalsGame)
            return;

        // Each cancel press touches only one fan: the first one found with a selected card is
        // deselected, otherwise the first zoomed fan is zoomed out, and the method returns.
        foreach (Common.Unity.BaseCardFanComponent current in Common.Unity.BaseCardFanComponent.Instances)
        {
            if (current.IsCardSelected)
            {
                current.UnselectCurrentCard();
                return;
            }
            else if (current.IsFanSelected)
            {
                current.ZoomFan(false);
                return;
            }
        }

        if (Common.Screens.OverlayGenerator.Instance.IsShowingAnyOverlay())
        {
            Common.Screens.OverlayGenerator.Instance.InvokeCancelAction();
        }
        else if (Cyrevio.Unity.UI.Buttons.CyrevioButtonBase<Cyrevio.Unity.UI.Buttons.CyrevioCancelBuildButton>.Instance.IsButtonEnabled)
        {
            Cyrevio.Unity.UI.Buttons.CyrevioButtonBase<Cyrevio.Unity.UI.Buttons.CyrevioCancelBuildButton>.Instance.InvokeButtonAction();
        }
        else if (Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.Tradeboard.IsBoardVisible &&  Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.UiReferences.CancelButton.IsInteractable())
        {
            Cyrevio.Unity.UI.Trade.TradeBoardController.Instance.UiReferences.CancelButton.onClick.Invoke();
        }
    }

    private void OnNextPlayer()
    {
        if (Common.SceneHelper.IsInRivalsGame)
            return;

        // Keeps the keyboard from pressing the turn button while a card or fan has focus.
        if (IsCardFanClosed())
        {
            Cyrevio.Unity.UI.Buttons.CyrevioButtonBase<Cyrevio.Unity.UI.Hud.PlayerTurnButton>.Instance.InvokeButtonAction();
        }
    }

    private bool IsCardFanClosed()
    {
        // Returns false at the first fan with a selected card or a selected fan; with no fans it
        // returns true.
        foreach (Common.Unity.BaseCardFanComponent current in Common.Unity.BaseCardFanComponent.Instances)
        {
            if (current.IsCardSelected)
            {
                return false;
            }
            else if (current.IsFanSelected)
            {
                return false;
            }
        }

        return true;
    }
}
