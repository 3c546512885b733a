/*
 * Drives the single on-screen action button: which state image is visible, whether it is
 * clickable, and which callback a click runs. SetButtonState is the one entry point, and it
 * records the state and handler so that closing the overlay can restore what was shown before. The
 * dictionary built in Awake from the serialized list maps each state to its image object, and only
 * one image is active at a time. On a switch into the roll-dice context, the background and turn
 * timer fill are tinted with the active player's HUD color.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;
using System;

namespace Rivals.Unity
{
    [RequireComponent(typeof(Button))]
	public class RivalsActionButton : MonoBehaviour
    {
		[SerializeField] private GameObject buttonHighlightObject;
		[SerializeField] private Button buttonCompo;

		[SerializeField] private UnityEngine.UI.Image buttonBackground;
		[SerializeField] private UnityGameBase.Core.XUI.Image turntimerFillImage;

		[SerializeField] private List<RivalsActionButtonStateImageObjectMapping> actionButtonSprites = new List<RivalsActionButtonStateImageObjectMapping>();
		private Dictionary<RivalsActionButtonStates, GameObject> imageObjectMap = new Dictionary<RivalsActionButtonStates, GameObject>();

        private GameObject lastActiveImageObject = null;

		private Action onButtonClicked;

		private RivalsActionButtonStates currentState;

		public static RivalsActionButton Instance { get; private set; }

		private void Awake()
        {
			Instance = this;

            SetupImageObjectMap();

            // Clearing first leaves ButtonClicked as the only click listener, so a click runs just
            // the handler given to the latest SetButtonState call.
            buttonCompo.onClick.RemoveAllListeners();
            buttonCompo.onClick.AddListener(this.ButtonClicked);
		}

		private void Start()
        {
			UnityPlayerController.Instance.WhenContextSwitched(this, ContextSwitched);

			// Removing before adding means the static event never holds this handler twice.
			RivalsOverlayController.OnOverlayChanged -= OnOverlayChanged;
            RivalsOverlayController.OnOverlayChanged += OnOverlayChanged;
        }

        private void OnDestroy()
		{
			buttonCompo.onClick.RemoveAllListeners();

			if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
				UnityPlayerController.Instance.RemoveSubscriptions(this);
            }

			RivalsOverlayController.OnOverlayChanged -= OnOverlayChanged;
        }

        private void OnOverlayChanged(bool show)
        {
            // Showing the overlay only disables the button; hiding it replays the saved state and
            // handler, which also re-shows the matching image.
            if (show == true)
            {
                SetButtonActive(false);
            }
            else
            {
                SetButtonState(currentState, onButtonClicked);
            }
        }

		private void SetupImageObjectMap()
		{
			imageObjectMap.Clear();

			foreach (var entry in actionButtonSprites)
			{
				// When the list has duplicate states, the first entry wins, and later entries are
				// skipped with their objects left untouched.
				if (imageObjectMap.ContainsKey(entry.state) == true)
				{
					continue;
				}

				entry.imageObject.SetActive(false);
				imageObjectMap.Add(entry.state, entry.imageObject);
			}

			// Starts deactivated: highlight hidden, button not interactable, no click handler.
			SetButtonState(RivalsActionButtonStates.Deactivated);
		}

		private GameObject GetImageObjectForState(RivalsActionButtonStates state)
		{
			if (imageObjectMap.ContainsKey(state) == false)
			{
				return null;
			}

			return imageObjectMap[state];
		}

        public void SetButtonState(RivalsActionButtonStates state, Action onClickHandler = null)
        {
            currentState = state;
			bool show = (state != RivalsActionButtonStates.Deactivated);
			SetButtonActive(show);

			if (lastActiveImageObject != null)
			{
				lastActiveImageObject.SetActive(false);
			}

			GameObject imageObj = GetImageObjectForState(state);

			if (imageObj != null)
			{
				imageObj.SetActive(true);
			}

			// Replaced on every call, so a call without a handler leaves clicks doing nothing
			// until a later call supplies one.
			onButtonClicked = onClickHandler;

			lastActiveImageObject = imageObj;
		}

		private void SetButtonActive(bool isActive)
		{
			buttonHighlightObject.SetActive(isActive);
			buttonCompo.interactable = isActive;
		}

		private void ContextSwitched(CommonContextId newContextId,
									 CommonContextId previousContextId,
									 DelayedControllerEvent delayed)
		{
			RivalsGameActionContextId? rivalsContextID = newContextId.RivalsContextId;

			// Only the roll-dice context recolors; every other context, including a null Rivals
			// context id, keeps the last color.
			if (rivalsContextID != RivalsGameActionContextId.Base_RollDice)
			{
				return;
			}

			// Set button color to active player color
			int playerID = delayed.RivalsGameState.MatchState.GetActivePlayerId(delayed.RivalsGameState);
			Color playerColor = ColorHelper.GetHudColorBySlotId(playerID);

			buttonBackground.color = playerColor;

			if (turntimerFillImage != null)
			{
				turntimerFillImage.color = playerColor;
			}
		}

		private void ButtonClicked()
		{
			if (onButtonClicked != null)
			{
				onButtonClicked();
			}
		}
	}

	[System.Serializable]
	public class RivalsActionButtonStateImageObjectMapping
	{
		public RivalsActionButtonStates state = RivalsActionButtonStates.RollDice;
		public GameObject imageObject;
	}
}
