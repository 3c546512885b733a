using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using Rivals.GameLogic.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace Rivals.Unity
{
    public class RivalsDicesComponent : Common.Unity.Utilities.MonoBehaviourSingleton<RivalsDicesComponent>
    {
        public List<Sprite> NormalDiceValueSprites = new List<Sprite>();
        public List<Sprite> EventDiceValueSprites = new List<Sprite>();

        public Image[] PlayerOneDiceA;
        public Image[] PlayerOneDiceB;
        public Image[] PlayerTwoDiceA;
        public Image[] PlayerTwoDiceB;

        public bool EnableLogging;

        /// <summary>
        /// Hides the dice images, registers to events for updating them.
        /// </summary>

        void Start()
        {
            HideDice();

            UnityPlayerController.Instance.WhenGameStarted(this, OnGameStart);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Cheat_CommandLine), this, OnRollDice);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardBrigitta), this, OnRollDice);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.EOG_ActionCardReiner), this, OnRollDice);
        }

        /// <summary>
        /// Gets called when a match between two players is started.
        /// When starting a game via '[hard-]cheat missions', this might happen that the dice already have values, or if ALREADY rolled, one of them might not have values.
        /// => Update if values exist
        /// </summary>
        public void OnGameStart(DelayedControllerEvent delayedEvent)
        {
            // synchronize the visiability on game start.
            this.UpdateDiceValues(delayedEvent.RivalsGameState,
                delayedEvent.RivalsGameState.MatchState.GetActivePlayerId(delayedEvent.RivalsGameState));
        }

        public void OnRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);

            UpdateDiceValues(delayedEvent.RivalsGameState, action.PlayerId.Value);
        }

        /// <summary>
        /// Updates the displayed dice images
        /// </summary>
        public void UpdateDiceValues(RivalsGameState gameState, int playerId)
        {
            if (gameState != null && (gameState.MatchState.DieProduction != null
                                   || gameState.MatchState.DieEvent != null))
            {
                UpdateDiceValues(gameState.MatchState.DieProduction, gameState.MatchState.DieEvent, playerId);
                ShowDice(playerId);
            }
            else
            {
                HideDice(playerId);
            }
        }

        private void UpdateDiceValues(int? diceA, int? diceB, int playerId)
        {
            Image[] diceOnes = GetDice(playerId, PlayerOneDiceA, PlayerTwoDiceA);
            Image[] diceTwos = GetDice(playerId, PlayerOneDiceB, PlayerTwoDiceB);
            if (diceOnes.Length > 0)
            {
                if(diceA != null)
                {
                    foreach (Image diceOne in diceOnes)
                    {
                        diceOne.sprite = this.GetSpriteForRolledDiceIndex(diceA.Value - 1);
                        diceOne.gameObject.SetActive(true);
                    }
                }
                else
                {
                    foreach (Image diceOne in diceOnes)
                    {
                        diceOne.gameObject.SetActive(false);
                    }
                }
            }

            if (diceTwos.Length > 0)
            {
                if(diceB != null)
                {
                    foreach (Image diceTwo in diceTwos)
                    {
                        diceTwo.sprite = EventDiceValueSprites[diceB.Value - 1];
                        diceTwo.gameObject.SetActive(true);
                    }
                }
                else
                {
                    foreach (Image diceTwo in diceTwos)
                    {
                        diceTwo.gameObject.SetActive(false);
                    }
                }
            }
        }

        private Image[] GetDice(int playerId, Image[] diceOne, Image[] diceTwo)
        {
            // fallback if no dice exist for a specific player
            Image[] dices = playerId == CommonNetworking.Instance.LocalPlayer.Details.Index ? diceOne : diceTwo;
            if (dices.Length == 0)
            {
                dices = playerId == CommonNetworking.Instance.LocalPlayer.Details.Index ? diceTwo : diceOne;
            }
            return dices;
        }

        public Sprite GetSpriteForRolledDiceIndex(int diceIndex)
        {
            if (diceIndex < 0 || diceIndex >= NormalDiceValueSprites.Count)
            {
                return null;
            }

            return this.NormalDiceValueSprites[diceIndex];
        }

        /// <summary>
        /// Displays the dice
        /// </summary>
        public void ShowDice(int playerId)
        {
            Image[] dicesOne = GetDice(playerId, PlayerOneDiceA, PlayerTwoDiceA);
            Image[] dicesTwo = GetDice(playerId, PlayerOneDiceB, PlayerTwoDiceB);
            foreach (Image diceOne in dicesOne)
            {
                diceOne.enabled = true;
            }
            foreach (Image diceTwo in dicesTwo)
            {
                diceTwo.enabled = true;
            }

#if UNITY_WP8 || UNITY_WP_8_1 || UNITY_WINRT || UNITY_ANDROID || UNITY_IOS
            if (GameRoot.IsMobile())
            {
                int otherPlayer = playerId == 1 ? 0 : 1;
                HideDice(otherPlayer);
            }
#endif
        }

        /// <summary>
        /// Hides the dice
        /// </summary>
        public void HideDice(int playerId)
        {
            Image[] dicesOne = playerId == CommonNetworking.Instance.LocalPlayer.Details.Index ? PlayerOneDiceA : PlayerTwoDiceA;
            Image[] dicesTwo = playerId == CommonNetworking.Instance.LocalPlayer.Details.Index ? PlayerOneDiceB : PlayerTwoDiceB;
            foreach (Image diceOne in dicesOne)
            {
                diceOne.enabled = false;
            }
            foreach (Image diceTwo in dicesTwo)
            {
                diceTwo.enabled = false;
            }
        }

        /// <summary>
        /// Hides both players' dice.
        /// </summary>
        public void HideDice()
        {
            HideDice(0);
            HideDice(1);
        }

        private void Log(string message)
        {
            if (EnableLogging)
            {
                Debug.Log(message);
            }
        }
    }
}
