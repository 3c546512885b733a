/*
 * Once the game has started, activates every listed object. After a short delay it deactivates the
 * objects of the entry whose expansion matches the one derived from the game state's rule id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;

using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;

namespace Common.Unity.UI
{
	public class DisableForExpansion : MonoBehaviour
	{
		[System.Serializable]
		public class ExpansionDisabler
		{
			public CyrevioGameUtils.ExpansionId expansion;
			public GameObject[] gameObjectsToDisable;
		}

		[SerializeField]
		private List<ExpansionDisabler> disableObjects;

		private DelayedControllerEvent delayed;

		private void Start()
		{
			UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
		}

		private void OnGameStarted(DelayedControllerEvent delayedEvent)
		{
			// Stored so the coroutine can read the game state after its delay.
			delayed = delayedEvent;

			// enable all first
			foreach (var exp in disableObjects)
			{
				foreach (var go in exp.gameObjectsToDisable)
				{
					go.SetActive(true);
				}
			}

			// wait for button controllers to be attached to logic
			StartCoroutine(WaitForButtonsAttachToGameLogic());
		}

		private IEnumerator WaitForButtonsAttachToGameLogic()
		{
			yield return new WaitForSeconds(0.1f);

			// disable the ones not needed
			var ruleId = delayed.CyrevioGameState.StaticState.RuleId;
			var exp = CyrevioGameUtils.GetExpansionId(ruleId);

			// Only the first entry with that expansion is used. When none matches, every object
			// stays active.
			var disableGos = disableObjects.Find(d => d.expansion == exp);
			if (disableGos != null)
			{
				foreach (var go in disableGos.gameObjectsToDisable)
				{
					go.SetActive(false);
				}
			}
		}
	}
}
