/*
 * Hides the tutorial animator object on start; ShowTutorialAurora turns it on or off on demand.
 */
using UnityEngine;

namespace Common.Unity.UI
{
	public class CandidateAurora : MonoBehaviour
	{
		[SerializeField]
		private GameObject candidateTutorialAnimator;

		private void Start()
		{
			ShowTutorialAurora(false);
		}

		public void ShowTutorialAurora(bool show = true)
		{
			candidateTutorialAnimator.SetActive(show);
		}
	}
}
