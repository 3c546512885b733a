/*
 * Passes CrossFade and trigger requests to a knight-turn animator that may be assigned later
 * through SetKnightTurnAnimator. If the animator isn't set yet, each request starts a coroutine
 * that waits for it and then applies the request, so early requests are held back instead of
 * dropped.
 */
using UnityEngine;
using System.Collections;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using UnityGameBase;
using Cyrevio.Unity.Components;

namespace Cyrevio.Unity.Components
{
    public class KnightAnimatorHelper : GameComponent<GameRoot>
    {
        public Animator BoardAnimator;
        private Animator KnightTurnAnimator;
        
        public void SetKnightTurnAnimator(Animator knightAnimator)
        {
            KnightTurnAnimator = knightAnimator;
        }

        public void SetKnightTurnCrossFade(string stateName, float time)
        {
            if(KnightTurnAnimator != null)
            {
                KnightTurnAnimator.CrossFade(stateName, time);
            }
            else
            {
                StartCoroutine(AnimateKnightTurnDelayed(stateName, time));
            }
        }

        private IEnumerator AnimateKnightTurnDelayed(string stateName, float time)
        {
            // WaitUntil checks the condition once per frame and keeps waiting until an animator is
            // assigned.
            yield return new WaitUntil(()=> KnightTurnAnimator != null);
            KnightTurnAnimator.CrossFade(stateName, time);
        }

        public void SetKnightTurnTrigger(string trigger)
        {
            if(KnightTurnAnimator != null)
            {
                KnightTurnAnimator.SetTrigger(trigger);
            }
            else
            {
                StartCoroutine(SetTriggerKnightTurnDelayed(trigger));
            }
        }

        private IEnumerator SetTriggerKnightTurnDelayed(string trigger)
        {
            yield return new WaitUntil(()=> KnightTurnAnimator != null);
            KnightTurnAnimator.SetTrigger(trigger);
        }
    }
}
