/*
 * Shows a badge as an event overlay and closes it once its animator enters a state. SetupOverlay
 * must run before Show, which copies the badge's sprites and texts into the UI and subscribes to
 * the animator callbacks. When the screen is hidden, the stored callback runs, then the badge's
 * own callback.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using static Common.IngameMenu.ViewControllers.BadgeGenerator;
using Common.Net;

namespace GameHub.Screens
{
	public class IngameEventOverlayScreen : BaseScreen
	{
		private IngameEventOverlayReferences refs;
		private Badge badge;
		private System.Action onDoneAction;

		public void SetupOverlay(Badge b, System.Action onDone)
		{
			this.badge = b;
			this.onDoneAction = onDone;
		}

		public override void Show(System.Action onDone = null) 
		{
			base.Show(onDone);

			refs = this.screenInstance.GetComponentInChildren<IngameEventOverlayReferences>();
						
			refs.bgImage.sprite = badge.config.background;
			refs.bannerImage.sprite = badge.config.banner;
			refs.iconImage.sprite = badge.config.icon;
			
			refs.text1.text = badge.text1;
			refs.text2.text = badge.text2;

			AnimatorCallBacks animatorCallbacks = refs.animator.GetBehaviour<AnimatorCallBacks>();
			animatorCallbacks.stateEnter += OnStateEnter;
		}

		public override void Hide(System.Action onDone = null) 
		{
			base.Hide(onDone);

			AnimatorCallBacks animatorCallbacks = refs.animator.GetBehaviour<AnimatorCallBacks>();
			animatorCallbacks.stateEnter -= OnStateEnter;
		}

		/// <summary>
		/// Any state entry ends the overlay, and Hide removes this handler. Each callback is
		/// cleared after it runs, so it fires once per SetupOverlay.
		/// </summary>
		private void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			this.Hide(() => {
				if (this.onDoneAction != null)
				{
					this.onDoneAction();
					onDoneAction = null;
				}

				if (this.badge.onDone != null)
				{
					this.badge.onDone();
					this.badge = null;
				}
			});
		}

	}
}
