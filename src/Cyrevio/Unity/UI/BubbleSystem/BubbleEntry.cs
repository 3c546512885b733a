/*
 * Holds one bubble icon tied to a mapping entry, and its visibility and highlight follow a
 * four-value state. SetState stops any pending coroutine and shows the highlight for Mandatory and
 * Play. It then shows or hides the bubble through the fade group, or directly when there is none,
 * and calls OnFinished afterwards. OnFinished raises OnStateFinished. For Play it also waits
 * playDelay seconds and switches to Hidden, which raises the event a second time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core;
using Common.Unity.UI;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.Unity.UI.BubbleSystem {

    public class BubbleEntry : MonoBehaviour
    {
        public enum BubbleState
        {
            Hidden,
			Mandatory,
            Optional,
            Play
        }

        public BubbleState State { get; private set; }
        public BubbleMapping.ActionToBubbleMappingEntry MappingEntry { get; private set;  }

		[SerializeField]
		private UnityGameBase.Core.XUI.Image mandatoryHighlight;
		[SerializeField]
		private UnityGameBase.Core.XUI.Image icon;
		[SerializeField]
		private FadeCanvasGroup fadeCG;
		[SerializeField]
		private FadeToColor fadeColor;
        [SerializeField]
        private BubbleMobileText mobileBubbleText;

        private int playerIdx;

		[SerializeField]
		private float playDelay = 0.5f;

		public event Action<BubbleEntry> OnStateFinished;

        #region unity

        private void Awake()
        {
            // Starts as Optional, so Setup's SetState(State) makes the bubble visible unless
            // another state was set before.
            State = BubbleState.Optional;
		}

		#endregion

		public string GetToolTip()
		{
			return (string)new LString(MappingEntry.bubble.key);
		}

        public void Setup(BubbleMapping.ActionToBubbleMappingEntry mappingEntry, int playerColorIdx)
        {
            MappingEntry = mappingEntry;
            playerIdx = playerColorIdx;

            this.name = "Bubble: " + mappingEntry.actionId.ToString();

            this.icon.sprite = mappingEntry.bubble.image;

            if (mobileBubbleText != null)
            {
                mobileBubbleText.Setup(GetToolTip());
            }

            // Reapplies whichever state is current, now that the icon and text are filled.
            SetState(State);
        }

        public void SetState(BubbleState state)
        {
            // Stops a pending WaitForEnd so an earlier Play cannot hide a state that was set
            // later.
            StopAllCoroutines();
            State = state;

            if (State != BubbleState.Hidden)
            {
				mandatoryHighlight.gameObject.SetActive(State == BubbleState.Mandatory || State == BubbleState.Play);
				// False when the bubble itself is inactive, so the colour fade only runs while the
				// bubble is visible.
				if (mandatoryHighlight.gameObject.activeInHierarchy)
				{
					fadeColor.FadeTo(Color.white);
				}
            }

            if (fadeCG != null)
            {
                // OnFinished is handed over as the callback, so finishing waits for the fade.
                fadeCG.ShowCanvas(State != BubbleState.Hidden, OnFinished);
            }
            else
            {
                //when no fade animates used, deactivate manually
                gameObject.SetActive(State != BubbleState.Hidden);
                OnFinished();
            }
        }


		private void OnFinished()
		{
			SendOnFinished();
			StartWaitForEndOfPlay();
		}

		private void SendOnFinished()
		{
			if (OnStateFinished != null)
			{
				OnStateFinished(this);
			}
		}

		private void StartWaitForEndOfPlay()
		{
			if (State == BubbleState.Play)
			{
				StopAllCoroutines();
				// A coroutine cannot be started on an inactive object. In that case the bubble is
				// marked Hidden at once and the finish event is sent directly.
				if (gameObject.activeInHierarchy)
				{
					StartCoroutine(WaitForEnd());
				}
				else
				{
					State = BubbleState.Hidden;
					SendOnFinished();
				}
			}
		}

		IEnumerator WaitForEnd()
		{
			yield return new WaitForSeconds(playDelay);
			// Hides the bubble through SetState, which fires OnStateFinished once more.
			SetState(BubbleState.Hidden);
		}

	}

}
