/*
 * Shows rolled dice on a badge screen and reports when its animation ends. Show must run before
 * SetDice because it looks up the references in the screen instance. SetDice picks the sprites,
 * triggers the animator, subscribes to the finish callback and stores onDone. OnAnimationFinished
 * runs onDone once, then unsubscribes.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Common.GameLogic.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Extensions;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI
{
	public class DiceBadgeScreen : BaseScreen
	{
		private const int REDDICE = 1;
		private DiceBadgeReferences refs;
		private Action onDoneAction;

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			refs = screenInstance.GetComponentInChildren<DiceBadgeReferences>();
		}

	    public override void Hide(Action onDone = null)
	    {
	        base.Hide(onDone);
	    }

	    public void SetDice(List<int> diceValues, bool isCak, Action onDone)
		{
			DiceMapping mapping = (UnityGameBase.Game.Instance as GameRoot).Mappings.DiceMapping;

			for (int i = 0; i < refs.dice.Count; i++)
			{
				refs.dice[i].enabled = diceValues.Count > i;
				if (refs.dice[i].enabled)
				{
					// Dice values are 1-based and sprite lists are 0-based, so a roll of 6 reads
					// index 5. Image i reads mapping list i.
					int diceValue = diceValues[i] - 1;
					refs.dice[i].sprite = mapping.GetSprite(i, diceValue);
				}
			}

			// Needs at least two die images; the second is tinted red in CaK and reset to white
			// otherwise.
			refs.dice[REDDICE].color = isCak ? Color.red : Color.white;

			// Any count other than two plays the three-dice animation.
			string triggerName = diceValues.Count == 2 ? "animate2dice" : "animate3dice";
			refs.animator.SetTrigger(triggerName);

			refs.animationCallback.OnAnimationFinished += OnAnimationFinished;

			onDoneAction = onDone;
		}

		private void OnAnimationFinished()
		{
			if (onDoneAction != null)
			{
				onDoneAction();
				onDoneAction = null;
			}

			refs.animationCallback.OnAnimationFinished -= OnAnimationFinished;
		}
	}
}
