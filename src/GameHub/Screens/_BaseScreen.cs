/*
 * Base class for main menu screens. On Show it finds BaseMainMenuReferences in the spawned
 * instance, wires the back and exit buttons to BackEvent and ExitEvent, registers with the global
 * back-button handler unless told not to, and marks itself as the game's current screen. Only one
 * child panel stays expanded at a time, apart from panels listed as exempt. Hide removes the same
 * wiring, collapses any open panels, and delays the base hide until the slowest collapse animation
 * finishes.
 */
namespace GameHub.Screens
{
	using System;
	using Common.Unity.Utilities;
	using Common.Unity.UI;
	using UnityEngine;
	using UnityEngine.Serialization;
	using UnityGameBase.Core.XUI;
	using System.Collections.Generic;
	using UnityEngine.EventSystems;

	public class BaseMainMenuReferences : MonoBehaviour
	{
		public Button exitButton;
		public Button[] backButtons;

		[Tooltip("Used to calculate if 'backbutton' was clicked, i.e. if was clicked outside of this screens' bounds.")]
		[FormerlySerializedAs("backButtonBounds")]
		public RectTransform[] screenBounds;

		public List<ExpandablePanel> dontClosePanelsOnHide;
	}

	public abstract class BaseMainMenuScreen : BaseScreen
	{
		/// <summary>
		/// Subclasses set this to stop Show from registering OnBackEvent with the back-button
		/// handler.
		/// </summary>
		protected bool dontAddBackButtonHandler = false;
		private BaseMainMenuReferences baseRefs;

		public event Action BackEvent;
		public event Action ExitEvent;

		public override void Show(Action onDone = null)
		{
			base.Show(onDone);

			this.baseRefs = this.screenInstance.GetComponentInChildren<BaseMainMenuReferences>();
			if (this.baseRefs != null)
			{
				foreach (var backButton in this.baseRefs.backButtons)
				{
					backButton.onClick.AddListener(this.OnBackEvent);
				}

				if (this.baseRefs.exitButton != null)
				{
					this.baseRefs.exitButton.onClick.AddListener(this.OnExitEvent);
				}

				if (this.dontAddBackButtonHandler == false)
				{
					MonoBehaviourSingleton<BackButtonHandler>.Instance.AddListener(this.OnBackEvent, true, this.baseRefs.screenBounds);
				}
			}

			// Includes inactive children, so panels that become active later still report when
			// they expand.
			var panels = base.GetComponentsInChildren<ExpandablePanel>(true);
			foreach (var panel in panels)
			{
				panel.PanelExpandStarted += this.OnPanelExpanded;
			}

			Common.Unity.Utilities.Utilities.SetNavigationModeToNone(this);

			(UnityGameBase.Game.Instance as GameRoot).SetCurrentScreen(this);
		}

		public override void Hide(Action onDone = null)
		{
			if (this.baseRefs != null)
			{
				foreach (var backButton in this.baseRefs.backButtons)
				{
					backButton.onClick.RemoveListener(this.OnBackEvent);
				}

				if (this.baseRefs.exitButton != null)
				{
					this.baseRefs.exitButton.onClick.RemoveListener(this.OnExitEvent);
				}

				MonoBehaviourSingleton<BackButtonHandler>.Instance.RemoveListener(this.OnBackEvent);
			}

			var panels = base.GetComponentsInChildren<ExpandablePanel>(true);
			foreach (var panel in panels)
			{
				panel.PanelExpandStarted -= this.OnPanelExpanded;
			}

			// Only active panels are considered for the collapse animation.
			panels = base.GetComponentsInChildren<ExpandablePanel>();
			float longestPanelAnimationOutDuration = 0f;
			ExpandablePanel panelWithLongestAnimationOutDuration = null;

			foreach (var panel in panels)
			{
				// Collapsed panels count as zero. If no panel is expanded, none is chosen and the
				// base hide runs straight away further down.
				float animationDuration = panel.IsExpanded ? panel.GetAnimationOutLength() : 0f;
				if (animationDuration > longestPanelAnimationOutDuration)
				{
					longestPanelAnimationOutDuration = animationDuration;
					panelWithLongestAnimationOutDuration = panel;
				}
			}

			foreach (var panel in panels)
			{
				if (panel.IsExpanded)
				{
					if (panelWithLongestAnimationOutDuration == panel)
					{
						// Only the slowest panel carries the completion callback. For example,
						// with collapses of 0.3s and 0.5s, base.Hide waits for the 0.5s one.
						panel.Show(false, () => base.Hide(onDone));
					}
					else
					{
						panel.Show(false);
					}
				}
			}

			if (panelWithLongestAnimationOutDuration == null)
			{
				base.Hide(onDone);
			}

			// Clears the UI selection so no control on the hidden screen stays focused. This is
			// skipped while the event system is already in the middle of selecting, because it
			// refuses a nested selection.
			if (EventSystem.current != null && !EventSystem.current.alreadySelecting)
			{
				EventSystem.current.SetSelectedGameObject(null);
			}
		}

		private void OnPanelExpanded(ExpandablePanel currentPanel)
		{
			if (currentPanel.IsExpanded)
			{
				var panels = base.GetComponentsInChildren<ExpandablePanel>(true);
				foreach (var panel in panels)
				{
					// Collapses every other expanded panel unless it is listed in
					// dontClosePanelsOnHide. When no references were found, all other expanded
					// panels close.
					if (panel != currentPanel && panel.IsExpanded == true && (this.baseRefs == null || this.baseRefs.dontClosePanelsOnHide.Contains(panel) == false))
					{
						panel.Show(false);
					}
				}
			}
		}

		private void OnExitEvent()
		{
			this.TrySend(this.ExitEvent);
		}

		protected void OnBackEvent()
		{
			if (BackButtonHandler.IsBackButtonEnabled == false)
			{
				return;
			}

			this.TrySend(this.BackEvent);
		}

		protected void SetActive(MonoBehaviour mb, bool activate)
		{
			if (mb != null && mb.gameObject != null)
			{
				mb.gameObject.SetActive(activate);
			}
		}

		protected void TrySend(Action action)
		{
			if (action != null)
			{
				action();
			}
		}

		protected void TrySend(Action<string> action, string str)
		{
			if (action != null)
			{
				action(str);
			}
		}
	}
}
