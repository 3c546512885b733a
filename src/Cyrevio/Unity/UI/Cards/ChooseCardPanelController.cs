/*
 * Shows a panel of cards to pick from when the Cak_Spy_SelectCard action becomes available, and
 * sends the choice back as that action. ChooseProgressCard groups the offered cards into one entry
 * per kind with a count. Each entry's click writes the chosen index into the stored action and
 * plays it. The panel closes when the action is played or is no longer available, and the entries
 * are destroyed after the hide animation. OnChooseCardPanelOpened fires both after opening and
 * after closing, so listeners should check IsShowing.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

namespace Cyrevio.Unity.UI.Cards
{
    public class ChooseCardPanelController : MonoBehaviour
    {
        [SerializeField]
        private ScreenElementsAnimationController animationController;

        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private ChooseCard chooseCardPrefab;

        /// <summary>
        /// Kept until a choice is sent or the panel closes. Once it is null, later clicks do not
        /// play the action again.
        /// </summary>
        private CommonGameActionState playAction;

        public event Action OnChooseCardPanelOpened;
        public bool IsShowing { get; private set; }

        private List<ChooseCard> entries = new List<ChooseCard>();

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, ChooseProgressCard);

            // Getting closed is triggered by forced options (allow card for instance, or selecting a progress card)
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, CloseChooseProgressCard);
            // Or by the player selecting the option
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, CloseChooseProgressCard);

            panel.SetActive(false);
            chooseCardPrefab.gameObject.SetActive(false);
        }


        private void CloseChooseProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            IsShowing = false;
            playAction = null;
            // IsShowing turns false at once, but entries are destroyed only after the hide
            // animation finishes, so they stay visible while it runs.
            animationController.Hide(() =>
            {
                panel.SetActive(false);

                foreach (var entry in entries)
                {
                    Destroy(entry.gameObject);
                }
                entries.Clear();

                OnChooseCardPanelOpened?.Invoke();
            });
        }

        private void ChooseProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            playAction = state;
            panel.SetActive(true);
            animationController.Show(null, false);

            // Example: offered cards [X, Y, X] give entry X with count 2 and index 0, and entry Y
            // with count 1 and index 1.
            var cards = state.CyrevioGameActionState.AsSpy.PlayerCards;

            var cardsWithCount = new List<GameCardCount>();

            for (int idx = 0; idx < cards.Count; idx++)
            {
                var card = cards[idx];
                var existingCardCount = cardsWithCount.Find(c => c.card.IsSameAs(card));

                if (existingCardCount == null)
                {
                    GameCardCount entry = new GameCardCount();
                    entry.card = card;
                    entry.count = 1;
                    // Index of the group's first occurrence in the offered list. This is the value
                    // sent as SelectedCard.
                    entry.idx = idx;
                    cardsWithCount.Add(entry);
                }
                else
                {
                    existingCardCount.count++;
                }
            }

            foreach (var cardWithCount in cardsWithCount)
            {
                var card = Instantiate(chooseCardPrefab);
                card.gameObject.SetActive(true);

                // Passing true keeps the world position, and the scale is then reset to one.
                card.transform.SetParent(chooseCardPrefab.transform.parent, true);
                card.transform.localScale = Vector3.one;

                card.Setup(cardWithCount.card, cardWithCount.count, cardWithCount.idx, (idx) =>
                {
                    // All buttons are disabled so that only the first click in this panel counts.
                    foreach (var entry in entries)
                    {
                        entry.DisableButton();
                    }

                    if (playAction != null)
                    {
                        playAction.CyrevioGameActionState.AsSpy.SelectedCard = idx;
                        UnityPlayerController.Instance.PlayAction(playAction);

                        playAction = null;
                        // IsShowing will be set to false when the CommonAction is played.
                    }

                });

                entries.Add(card);
            }

            IsShowing = true;
            OnChooseCardPanelOpened?.Invoke();
        }

        /// <summary>
        /// One grouped entry: a representative card, how many offered cards share its kind, and the
        /// index of the first of them.
        /// </summary>
        private class GameCardCount
        {
            public GameCard card;
            public int count;
            public int idx;
        }
    }
}
