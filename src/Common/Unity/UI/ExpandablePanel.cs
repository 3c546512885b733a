/*
 * Expands and collapses a UI panel, keeping a toggle, expand button, hold handler, back button,
 * images and animator in step with IsExpanded. Show is the single entry point: it raises
 * PanelExpandStarted, switches the listed objects, then either applies the state instantly or
 * drives child ScaleLayoutElements together with DelayedFadeCanvasGroups or a
 * ScreenElementsAnimationController. When that finishes it calls onDone and PanelExpanded. While
 * expanded, the panel registers SwitchShowHide with BackButtonHandler so that the back key, a
 * swipe or an outside click collapses it. It unregisters on collapse, disable and destroy.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Common.Unity.Utilities;

using Button = UnityGameBase.Core.XUI.Button;
using Image = UnityGameBase.Core.XUI.Image;
using Toggle = UnityGameBase.Core.XUI.Toggle;

using UnityGameBase.Core.XUI;

using GameHub.Misc.ScreenAnimation;


namespace Common.Unity.UI
{
	public class ExpandablePanel : MonoBehaviour
	{
		/// <summary>
		/// When false, the toggle, expand button and hold handler are wired up but do not change
		/// the panel, so Show must be called directly.
		/// </summary>
		[Header("Options")]
		[SerializeField]
		private bool autoExpandCollapseOnClick;
		[SerializeField]
		private bool collapseOnStart = true;
		[SerializeField]
		private GoEaseType fadeInEase = GoEaseType.BackOut;
		[SerializeField]
		private bool attachToBackButtonHandler = true;
		[SerializeField]
		private bool swipeEnabled = true;

		[Header("UI Elements")]
		[SerializeField]
		private Button backButton;
		[SerializeField]
		private Toggle expandToggle;
		[SerializeField]
		private TapHoldHandler tapHoldHandler;
		[SerializeField]
		protected Button expandButton;
		[SerializeField]
		private Image expandedImage;
		[SerializeField]
		private Image collapsedImage;

		[Header("Elements to show")]
		[SerializeField]
		private GameObject[] gameObjectsToActivate;
		[SerializeField]
		private DelayedFadeCanvasGroups fadeCanvasGroups;
		[SerializeField]
		private ScreenElementsAnimationController animationController;
		[SerializeField]
		private Animator animator;

		[Header("ScrollRect Options")]
		[SerializeField]
		private ScrollRectHelper scrollRectHelper;
		[SerializeField]
		private ScrollRect scrollRect;

		private Action onDoneAction;

		/// <summary>
		/// Passed to BackButtonHandler. A click outside these rects that is not over another UI
		/// object collapses the panel.
		/// </summary>
		[SerializeField]
		private RectTransform[] screenBounds;

		public event Action<ExpandablePanel> PanelExpandStarted;
		public event Action<ExpandablePanel> PanelExpanded;

		// Property
		public Button ExpandButton { get { return expandButton; } }
		public GameObject[] GameObjectsToActivate { get { return gameObjectsToActivate; } }

		public bool IsExpanded { get; private set; }

		#region Monobehaviour
		private void Start()
		{
			if (expandButton != null)
			{
				expandButton.onClick.AddListener(OnPanelButtonClicked);
			}

			if (expandToggle != null)
			{
				expandToggle.onValueChanged.AddListener(OnToggled);
			}

			if (tapHoldHandler != null)
			{
				tapHoldHandler.OnHolding += OnToggled;
			}

			if (backButton != null)
			{
				backButton.onClick.AddListener(OnBackClicked);
			}

			SetPanelButtonsAndImages();
		}

		/// <summary>
		/// The toggle's current value decides the state when a toggle exists; otherwise
		/// collapseOnStart decides it.
		/// </summary>
		private void OnEnable()
		{
			if (expandToggle != null && autoExpandCollapseOnClick)
			{
				Show(expandToggle.isOn);
			}

			if (expandToggle != null)
			{
				Show(expandToggle.isOn);
			}
			else
			{
				Show(!collapseOnStart);
			}
		}

		private void OnDisable()
		{
			// Unregisters so a hidden panel stops receiving back events.
			BackButtonHandler.Instance.RemoveListener(SwitchShowHide);
		}

		private void OnDestroy()
		{
			BackButtonHandler.Instance.RemoveListener(SwitchShowHide);
		}
		#endregion

		public void EnableButton(bool enableButton)
		{
			if (expandToggle != null)
			{
				expandToggle.interactable = enableButton;
			}

			if (expandButton != null)
			{
				expandButton.interactable = enableButton;
			}
		}

		public float GetAnimationOutLength()
		{
			return fadeCanvasGroups != null ? fadeCanvasGroups.GetAnimationOutLength() : 0f;
		}

		public void Show(bool expanded, Action onDone = null)
		{
			IsExpanded = expanded;
			// A later Show replaces any callback still pending from an earlier one.
			onDoneAction = onDone;

			SetToggle();
			TrySend(PanelExpandStarted);
			foreach (var go in gameObjectsToActivate) go.SetActive(expanded);
			SetPanelButtonsAndImages();

			//instant
			if (fadeCanvasGroups == null && animationController == null)
			{
				SetPanelInstantlyExpanded(expanded);
				TrySendOnDone();
			}
			else
			{
				if (expanded)
				{
					// Expanding resets the scale elements first and then scales them up over the
					// fade-in length, so scaling and fading end together.
					SetPanelInstantlyExpanded(expanded);
					if (fadeCanvasGroups != null)
					{
						ScalePanelTo(true, fadeCanvasGroups.GetAnimationInLength());
						fadeCanvasGroups.Show(TrySendOnDone);
					}
					else if (animationController != null)
					{
						animationController.Show(TrySendOnDone);
					}
				}
				else
				{
					if (fadeCanvasGroups != null)
					{
						ScalePanelTo(false, fadeCanvasGroups.GetAnimationOutLength());
						// Collapsing keeps the layout until the fade-out finishes, and only then
						// resets the scale elements.
						fadeCanvasGroups.Hide(() =>
						{
							TrySendOnDone();
							SetPanelInstantlyExpanded(expanded);
						});
					}
					else if (animationController != null)
					{
						animationController.Hide(TrySendOnDone);
					}
				}
			}

			// Registration is repeated on each expand call; BackButtonHandler ignores duplicates
			// of the same delegate.
			if (IsExpanded && attachToBackButtonHandler)
			{
				BackButtonHandler.Instance.AddListener(SwitchShowHide, swipeEnabled, screenBounds);
			}
			else
			{
				BackButtonHandler.Instance.RemoveListener(SwitchShowHide);
			}
		}

		public void SwitchShowHide()
		{
			Show(!IsExpanded);
		}

		private void OnBackClicked()
		{
			// Looks up the parent ScrollRect each time, replacing the serialized field, and
			// scrolls it to the top.
			scrollRect = GetComponentInParent<ScrollRect>();

			if (scrollRect != null)
			{
				scrollRect.verticalNormalizedPosition = 1f;
			}

			Show(false);
		}

		private void SetToggle()
		{
			if (expandToggle != null)
			{
				expandToggle.SetToggleIsOn(IsExpanded, true);
			}
		}

		private void ScalePanelTo(bool show, float duration)
		{
			Canvas.ForceUpdateCanvases();
			var layoutElements = GetComponentsInChildren<ScaleLayoutElement>(true);

			foreach (var layoutElem in layoutElements)
			{
				if (show)
				{
					layoutElem.Show(duration, fadeInEase);
				}
				else
				{
					layoutElem.Hide(duration, fadeInEase);
				}
			}
		}

		private void SetPanelInstantlyExpanded(bool expanded)
		{
			IsExpanded = expanded;
			// Includes inactive children, so elements under hidden objects are reset too.
			var layoutElements = GetComponentsInChildren<ScaleLayoutElement>(true);
			foreach (var layoutElem in layoutElements)
			{
				layoutElem.ResetToZero();
			}

			SetPanelButtonsAndImages();
		}

		private void SetPanelButtonsAndImages()
		{
			if (expandedImage != null)
			{
				expandedImage.enabled = IsExpanded;
			}

			if (collapsedImage != null)
			{
				collapsedImage.enabled = !IsExpanded;
			}

			if (backButton != null)
			{
				backButton.gameObject.SetActive(IsExpanded);
			}

			// Asks the scroll helper to place the expand button's rect at the top left while the
			// panel is expanded.
			if (IsExpanded && scrollRectHelper != null && expandButton != null)
			{
				scrollRectHelper.SetRectToTopLeft(expandButton.GetComponent<RectTransform>(), false);
			}

			if (animator != null)
			{
				animator.SetBool("show", IsExpanded);
			}
		}

		/// <summary>
		/// Also receives the hold handler's OnHolding value.
		/// </summary>
		private void OnToggled(bool isToggled)
		{
			if (autoExpandCollapseOnClick)
			{
				Show(isToggled);
			}
		}

		private void OnPanelButtonClicked()
		{
			if (autoExpandCollapseOnClick)
			{
				SwitchShowHide();
			}
		}

		private void TrySendOnDone()
		{
			// The callback is cleared after it runs, so it fires once. PanelExpanded follows for
			// collapses as well as expansions.
			TrySend(onDoneAction);
			onDoneAction = null;

			if (PanelExpanded != null)
			{
				PanelExpanded(this);
			}
		}

		private void TrySend(Action action)
		{
			if (action != null)
			{
				action();
			}
		}
		
		private void TrySend(Action<ExpandablePanel> action)
		{
			if (action != null)
			{
				action(this);
			}
		}
	}
}
