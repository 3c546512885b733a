/*
 * Base for components that each react to one Rivals game action. A subclass names the action id,
 * Start subscribes to that action with the player controller, and when it becomes available the
 * action state and its delayed event are stored for the subclass. OnDestroy drops the
 * subscriptions again.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// RivalsHandleActionBase is a base class for all Rivals Handle Actions.
    /// </summary>
    public abstract class RivalsHandleActionBase : MonoBehaviour
    {
        protected CommonGameActionState handledAction;
        protected DelayedControllerEvent handledEvent;

        /// <summary>
        /// Subclasses return the single action id this component listens for; it is read once, in
        /// Start.
        /// </summary>
        protected abstract RivalsGameActionId GetHandledGameActionID();

        /// <summary>
        /// See https://docs.unity3d.com/ScriptReference/MonoBehaviour.Start.html for details.
        /// Calls base method first if overridden in child class
        /// </summary>
        protected virtual void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(GetHandledGameActionID()), this, OnHandledActionAvailable);
        }

        protected virtual void OnDestroy()
        {
            if (Application.isPlaying)
                if (UnityPlayerController.Instance != null)
                    UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        protected virtual void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            handledAction = action;
            handledEvent = delayedEvent;
        }

        /// <summary>
        /// Only sets the shared action button to Deactivated; neither argument is read.
        /// </summary>
        protected void RestoreActionButton(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated);
        }
    }
}
