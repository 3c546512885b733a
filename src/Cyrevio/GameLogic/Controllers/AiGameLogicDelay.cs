/*
 * Unity component that, whenever actions become available for an AI player, holds the delayed
 * controller event for a short pause before releasing it; human players are not delayed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common.Net;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;

namespace Cyrevio.GameLogic.Controllers {
	public class AiGameLogicDelay : MonoBehaviour {


		// Fields

		private WaitForSeconds waitForSeconds;

        // For Debugging
        [SerializeField]
        private float waitForSec = 0.2f;


        // Methods

        void Start()
        {
            // One WaitForSeconds is created here and reused for every pause.
            this.waitForSeconds = new WaitForSeconds(waitForSec);
			UnityPlayerController.Instance.WhenAnyActionsForAllPlayersAvailable(this, OnActionsAvailable);
		}

		void OnActionsAvailable(List<CommonGameActionState> states, DelayedControllerEvent delayedEvent)
		{
			PlayerDetails p = PlayerCollection.Instance.GetPlayerDetailsByIndex(delayedEvent.PlayerId);
			if (p.IsAiPlayer())
			{
				StartCoroutine(DelayGameLogic(delayedEvent));
			}
		}

		IEnumerator DelayGameLogic(DelayedControllerEvent delayedEvent)
		{
			delayedEvent.Wait(this);
			// Two yields on the cached WaitForSeconds make the pause twice waitForSec, 0.4 seconds
			// at the default.
			yield return this.waitForSeconds;
            yield return this.waitForSeconds; 
            delayedEvent.Release(this);
		}


	}
}
