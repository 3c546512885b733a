using System;
using UnityEngine;

/// <summary>
/// A state machine behaviour on an Animator's state that tells its listeners when the state is entered
/// (the highlights, the result screen and the event overlay wait on it).
/// </summary>
public class AnimatorCallBacks : StateMachineBehaviour
{
    public event Action<Animator, AnimatorStateInfo, int> stateEnter;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (stateEnter != null)
            stateEnter(animator, stateInfo, layerIndex);
    }
}
