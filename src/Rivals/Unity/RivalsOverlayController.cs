/*
 * Tracks whether an overlay is active or hidden, and notifies static subscribers when the active
 * state changes. Activating also unhides it, and deactivating marks it hidden. HideOverlay changes
 * only the hidden flag and raises no event.
 */
using UnityEngine;
using Rivals.GameLogic.View;
using Rivals.GameLogic.Model;

namespace Rivals.Unity {
	public class RivalsOverlayController : MonoBehaviour {
		public static RivalsOverlayController Instance { get; private set; }

		public bool IsOverlayActive { get; private set; }
		public bool IsOverlayHidden { get; private set; }

		public delegate void RivalsOverlayEvent(bool show);
		public static RivalsOverlayEvent OnOverlayChanged;

		void Awake()
		{
			Instance = this;
		}

		public void SetOverlayActive(bool show)
		{
			// Repeated calls with the same value neither raise the event nor reset the hidden
			// flag.
			if(show == IsOverlayActive)
			{
				return;
			}
			IsOverlayActive = show;
			IsOverlayHidden = !show;

			if(OnOverlayChanged != null)
			{
				OnOverlayChanged(show);
			}
		}

		public void HideOverlay(bool hide)
		{
			IsOverlayHidden = hide;
		}
	}
}
