/*
 * While the Sebastian cancel action is available, turns the action button into a skip button that
 * plays the cancel action. Playing either the Sebastian action or its cancel action restores the
 * action button.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using UnityGameBase;

public class RivalsHandleActionCardSebastian : RivalsHandleActionBase
{
    protected override void Start()
    {
        base.Start();
        // RestoreActionButton is registered for both actions, so the skip button is removed
        // whichever path the player takes.
        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardSebastian), this, RestoreActionButton);
        UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOT_ActionCardSebastianCancel), this, RestoreActionButton);
    }

    protected override RivalsGameActionId GetHandledGameActionID()
    {
        // The handled action is the cancel variant, so the skip button plays the cancel.
        return RivalsGameActionId.EOT_ActionCardSebastianCancel;
    }

    protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
    {
        base.OnHandledActionAvailable(action, delayedEvent);
        RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, OnCancelClicked);
    }

    private void OnCancelClicked()
    {
        UnityPlayerController.Instance.PlayAction(handledAction);
    }
}
