/*
 * Shows one player's dice. It reacts to game start and to the dice-related actions (base roll, CaK
 * roll, Alchemist progress card, and Cheat, whose handler depends on the rule set). Each event
 * takes one of three paths. On mobile, the dice are hidden when the player isn't active. When the
 * object is active, a coroutine updates the dice after waitForDiceRollDelay. When it is inactive,
 * the event is stored in current and applied at once. UpdateDiceValues maps each value to a
 * sprite, plays a sound on desktop and fades the dice in or out. current lets OnEnable redraw the
 * last roll, and subscriptions are removed on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using Cyrevio.GameLogic.Controllers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Audio;
using Common.Unity.UI;
using UnityEngine;
using UnityGameBase;
using UnityGameBase.Core.XUI;

namespace Cyrevio.Unity.UI
{
    public class CyrevioDicesComponent : GameComponent<GameRoot>
    {
	    /// <summary>
	    /// Index into Dices of the image that TintCakDice colors red.
	    /// </summary>
	    private const int REDDICE = 1;

        [SerializeField] private FadeCanvasGroup diceFade;
        [SerializeField] private List<Image> Dices;
        [SerializeField] private Animator rollDiceAnimator;
        /// <summary>
        /// When true, the final show or hide in UpdateDiceValues depends only on whether this
        /// panel's player is active.
        /// </summary>
        [SerializeField] private bool onlyShowForActivePlayer;
        [SerializeField] private float waitForDiceRollDelay;
        private WaitForSeconds waitForDiceDelay;
        private DelayedControllerEvent current;
        /// <summary>
        /// Stays at -1 until Setup assigns the player index that IsActivePlayer compares against.
        /// </summary>
        private int playerIdx = -1;

        void Start()
        {
            diceFade.ShowCanvasInstantly(false);
            UnityPlayerController.Instance.WhenGameStarted(gameObject, OnGameStart);
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_RollDice.AsCyrevioId(), gameObject, OnRollDice);
			UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.CaK_RollDice.AsCyrevioId(), gameObject, OnRollDiceCaK);
            // The Alchemist progress card is handled like a CaK dice roll.
            UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Cak_PlayProgressCard_Alchemist.AsCyrevioId(), gameObject, OnRollDiceCaK);

			// Created once and reused by every WaitForDiceUpdate run.
			waitForDiceDelay = new WaitForSeconds(waitForDiceRollDelay);
        }

        void OnDestroy()
        {
            Destroy();
        }

        void Destroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(gameObject);
            }
        }
        void OnDisable()
        {
            // Drops any pending delayed update. WaitForDiceUpdate sets current first, so OnEnable
            // can still apply that roll later.
            StopAllCoroutines();
        }
        void OnEnable()
        {
            if (current!=null)
            {
                // Reapplies the last stored roll after the object is re-enabled.
                UpdateDiceValues(current.CyrevioGameState);
            }
        }
        public void Setup(int idx)
        {
            playerIdx = idx;
        }

        private void OnGameStart(DelayedControllerEvent delayedEvent)
        {
            UpdateDiceValues(delayedEvent.CyrevioGameState);
            // The Cheat action is registered here because its handler depends on the rule set,
            // which is only known once the game has started.
            if (delayedEvent.CyrevioGameState.StaticState.RuleId.IsCakOrCakSfExpansion())
            {
				TintCakDice();
				UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_Cheat.AsCyrevioId(), gameObject, OnRollDiceCaK);
            }
            else
			{
				UnityPlayerController.Instance.WhenActionPlayed(CyrevioGameActionId.Base_Cheat.AsCyrevioId(), gameObject, OnRollDice);
            }
        }

        private void OnRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            // Clearing current keeps OnEnable from showing dice again for a player who isn't
            // active.
            if (GameRoot.IsMobile() && !IsActivePlayer(delayedEvent))
            {
                current = null;
                HideDice();
            }
            else
            {
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(WaitForDiceUpdate(delayedEvent));
                }
                else
                {
                    current = delayedEvent;
                    UpdateDiceValues(delayedEvent.CyrevioGameState);
                }
            }
		}
        private void OnRollDiceCaK(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (GameRoot.IsMobile() && !IsActivePlayer(delayedEvent))
            {
                current = null;
                HideDice();
            }
            else
            {
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(WaitForDiceUpdate(delayedEvent));
                }
                else
                {
                    current = delayedEvent;
                    UpdateDiceValues(delayedEvent.CyrevioGameState);
                }
            }

			// Runs on every path, including when the dice are hidden.
			TintCakDice();
        }

        IEnumerator WaitForDiceUpdate(DelayedControllerEvent delayedEvent)
        {
            // Set before the wait, so a disable during the delay still leaves the roll for
            // OnEnable.
            current = delayedEvent;
            yield return waitForDiceDelay;
            UpdateDiceValues(delayedEvent.CyrevioGameState);
        }

        private bool IsActivePlayer(DelayedControllerEvent delayedEvent)
        {
            return IsActivePlayer(delayedEvent.CyrevioGameState);
        }

        private bool IsActivePlayer(CyrevioGameState gameState)
        {
            int activePlayerId = gameState.Match.GetActivePlayerIdOverall(gameState);
            return activePlayerId == playerIdx;
        }

        private void UpdateDiceValues(CyrevioGameState gameState)
        {
            // A missing state or missing dice values hide the dice.
            if (gameState != null && gameState.Match.DiceValues != null)
            {
                DiceMapping mapping = (UnityGameBase.Game.Instance as GameRoot).Mappings.DiceMapping;
                for (int i = 0; i < Dices.Count; i++)
                {
                    // An image is enabled only if a value exists at its position. Example: two
                    // values with three images disables the third.
                    Dices[i].enabled = gameState.Match.DiceValues.Count > i;
                    if (Dices[i].enabled)
                    {
                        // Dice values start at 1, so a roll of 6 selects sprite 5 for die position
                        // i.
                        int value = gameState.Match.DiceValues[i] - 1;
                        Dices[i].sprite = mapping.GetSprite(i, value);
                    }
                }

                if (GameRoot.IsDesktop())
                {
                    AudioResources.Play(FX.DiceAction, null);
                }
                ShowDice();
            }
            else
            {
                HideDice();
            }

            // Overrides the show or hide decided above, based only on whether this panel's player
            // is active.
            if (onlyShowForActivePlayer)
            {
                if (IsActivePlayer(gameState))
                {
                    ShowDice();
                }
                else
                {
                    HideDice();
                }
            }

        }

		private void TintCakDice()
		{
			Dices[REDDICE].color = Color.red;
		}

		public void ShowDice()
        {
            ShowOrEnableDice(true);
            // Each show fires the "rollDice" animator trigger again.
            rollDiceAnimator.SetTrigger("rollDice");
        }

        public void HideDice()
        {
            ShowOrEnableDice(false);
        }

        private void ShowOrEnableDice(bool show)
        {
            // Animated fade while active in the hierarchy, instant switch otherwise.
            if (gameObject.activeInHierarchy)
            {
                diceFade.ShowCanvas(show, null);
            } else
            {
                diceFade.ShowCanvasInstantly(show);
            }
        }

    }
}
