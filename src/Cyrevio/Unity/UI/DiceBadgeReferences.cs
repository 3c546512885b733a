/*
 * Inspector-assigned links to the badge's die images, animator and animation-finished callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cyrevio.Unity.UI
{
	public class DiceBadgeReferences : MonoBehaviour
	{
		public List<Image> dice;
		public DiceAnimationCallback animationCallback;
		public Animator animator;
	}
}
