/*
 * Shows a quick trade offer, with the other player's resources as cards in the top container and
 * the local player's in the bottom one, plus the other player's name and color. Show fetches the
 * references, hides the card template and clears old cards. SetupQuickTrade must follow it and
 * clones the template once per nonzero resource. Clones are tracked in entries so Reset can
 * destroy them, which happens on Show and after Hide completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Cyrevio.GameLogic.Model.Advanced;
using UnityGameBase.Core.XUI;
using UnityEngine.UI;

namespace Cyrevio.IngameMenu.Screens
{
    public class QuickTradeScreen : BaseScreen
    {
        private QuickTradeReferences refs;

        /// <summary>
        /// Clones created by CreateCards. They accumulate across SetupQuickTrade calls until Reset
        /// destroys them.
        /// </summary>
        List<QuickTradeCardEntry> entries = new List<QuickTradeCardEntry>();

        private ResourceVector myResources;
        private ResourceVector otherResources;

        public UnityEngine.UI.Button TradeboardButton { get { return refs.tradeboardButton; } }
        public UnityEngine.UI.Button CancelButton { get { return refs.cancelButton; } }
        public UnityEngine.UI.Button ConfirmButton { get { return refs.confirmButton; } }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<QuickTradeReferences>();
            refs.cardEntryPrefab.gameObject.SetActive(false);
            Reset();
        }

        public override void Hide(Action onDone = null)
        {
            if (refs.eyeExpandablePanel.IsExpanded)
            {
                refs.eyeExpandablePanel.Show(false);
            }
            // Here Reset runs after the caller's onDone, not before it.
            base.Hide(() => { if (onDone != null) onDone(); Reset(); });
        }

        public void SetupQuickTrade(ResourceVector mine, ResourceVector others, string otherPlayerName, Color color, bool hasNeededResources)
        {
            myResources = mine;
            otherResources = others;
            CreateCards(otherResources, refs.topCardContainer, false);
            CreateCards(myResources, refs.bottomCardContainer, true);

            refs.playerName.text = otherPlayerName;
            refs.fadePlayerColor.FadeTo(color);
            // The caller decides whether confirm is available; nothing here computes it.
            refs.confirmButton.interactable = hasNeededResources;
        }

        private void CreateCards(ResourceVector resources, Transform cardContainer, bool isPlayer)
        {
            foreach (var resource in resources)
            {
                var amount = (int)resource.Value;
                // Zero amounts get no card, so a vector of all zeros leaves its container empty.
                if (amount == 0) continue;
                var card = GameObject.Instantiate(refs.cardEntryPrefab);
                // The clone is copied from the inactive template, so it is reparented, scaled to
                // one and activated before use.
                card.transform.SetParent(cardContainer);
                card.transform.localScale = Vector3.one;
                card.gameObject.SetActive(true);

                card.Setup(resource.Key, amount, isPlayer);
                entries.Add(card);
            }
        }

        private void Reset()
        {
            foreach (var entry in entries)
            {
                Destroy(entry.gameObject);
            }
            entries.Clear();
        }
    }
}
