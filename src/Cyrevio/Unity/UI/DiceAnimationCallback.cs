using System;
using UnityEngine;

namespace Cyrevio.Unity.UI
{
	/// <summary>
	/// Relays the end of the dice animation to subscribers such as DiceBadgeScreen.
	/// </summary>
	public class DiceAnimationCallback : MonoBehaviour
	{
		public event Action OnAnimationFinished;

		public void TriggerAnimationCallback()
		{
			// Invokes the action if it is not null
			if (OnAnimationFinished != null)
			{
				OnAnimationFinished();
			}
		}
	}
}
