using System;
using UnityEngine;

/// <summary>
/// A behaviour on an animator's states that tells its listeners when a state is entered.
/// </summary>
public class AnimatorCallBacks : StateMachineBehaviour
{
    public event Action<Animator, AnimatorStateInfo, int> stateEnter;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The event is null while nothing listens, so entering a state then does nothing.
        if (stateEnter != null)
        {
            stateEnter(animator, stateInfo, layerIndex);
        }
    }

}
