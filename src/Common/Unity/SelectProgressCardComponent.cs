/*
 * Shows the cards offered by a spy select-card action as clickable cards, lets the player pick one
 * and passes the matching prepared action to a confirm button. Start subscribes to that action id.
 * When the action becomes available, ChooseProgressCard stores it, builds one card object and one
 * copied action per card, and turns on input. When the action becomes unavailable or is played,
 * the action is dropped, input is turned off and the cards are destroyed. cardObjects and
 * cardActions are filled together in the same card order.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using UnityEngine;
using Cyrevio.Unity.UI;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Trade;
using UnityGameBase;
using Common.Unity.Utilities;
using Cyrevio.Unity.Components;

namespace Common.Unity
{
    public class SelectProgressCardComponent : GameComponent<GameRoot>
    {
        /// <summary>
        /// Vertical world-space distance used to raise the newly selected card and lower the one
        /// selected before it.
        /// </summary>
        private const float cardSelectOffset = 0.15f;
        private static Vector3 cardLocalPostion = new Vector3(0f, 0f, 0f);
        private static Vector3 cardLocalScale = new Vector3(1.4f, 1.4f, 1.4f);
        private static Vector3 cardLocalRotation = new Vector3(320f, 180f, 0f);

        public GameObject gameCardObject;
        public CyrevioConfirmBuildButton confirmButton;
        /// <summary>
        /// Holds one copy of playAction per shown card, in card order; the copy at position i has
        /// SelectedCard set to i.
        /// </summary>
        private List<CommonGameActionState> cardActions = new List<CommonGameActionState>();
        private List<GameObject> cardObjects;
        /// <summary>
        /// The last clicked card, kept so it can be lowered again when a different card is clicked.
        /// </summary>
        private GameObject selectedCard;
        private CommonGameActionState playAction;

        /// <summary>
        /// Update polls the mouse only while this is true, between ChooseProgressCard and
        /// CloseChooseProgressCard.
        /// </summary>
        private bool enableInput = false;

        private void Start()
        {
            cardObjects = new List<GameObject>();

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, ChooseProgressCard);
            // Both "no longer available" and "played" lead to the same cleanup.
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, CloseChooseProgressCard);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsCyrevioId(CyrevioGameActionId.Cak_Spy_SelectCard), this, CloseChooseProgressCard);        
        }

        private void Update()
        {
            if (enableInput)
            {
                UpdateInput();
            }
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void ChooseProgressCard(CommonGameActionState actionState, DelayedControllerEvent delayedEvent)
        {
            // This must be stored before CreateCardsSelection, because each per-card action is
            // copied from it.
            playAction = actionState;
            
            List<GameCard> cards = actionState.CyrevioGameActionState.AsSpy.PlayerCards;
            CreateCardsSelection(cards);
            enableInput = true;
        }

        private void CloseChooseProgressCard(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            playAction = null;
            enableInput = false;
            // Both lists are emptied, so clicks made after this can't match old cards or actions.
            cardActions.Clear();
            HideCards();
        }

        private void CreateCardsSelection(List<GameCard> cardList)
        {
            RectTransform cardTransformParent = ResourceCardsTargetGroup.Instance.progressCardSpyLayoutParent;

            // create card objects
            for (int i = 0; i < cardList.Count; i++)
            {
                GameCard card = cardList[i];

                // The card is parented keeping its world pose, then its local pose is overwritten,
                // so every card gets the same local position, a 1.4 scale and a (320, 180, 0)
                // rotation under the layout parent.
                GameObject newCardObject = Instantiate<GameObject>(gameCardObject);
                UpdateCardComponent(newCardObject, card, card.AsProgressCard.Id);

                Transform objTransform = newCardObject.transform;
                objTransform.SetParent(cardTransformParent, true);
                objTransform.localPosition = cardLocalPostion;
                objTransform.localScale = cardLocalScale;
                objTransform.localEulerAngles = cardLocalRotation;
                // The Cards layer is needed because the raycast in UpdateInput only looks at that
                // layer.
                newCardObject.layer = (int)CameraController.UserLayers.Cards;

                cardObjects.Add(newCardObject);

                // Each card needs its own copy to carry its own index; for example, the third
                // card's action gets SelectedCard = 2.
                CommonGameActionState action = playAction.Copy();
                action.CyrevioGameActionState.AsSpy.SelectedCard = i;
                cardActions.Add(action);
            }
        }

        private void UpdateInput()
        {
            // mouse was clicked ...
            if (Input.GetMouseButtonUp(0) && CameraController.Instance.EnableUserControlling)
            {
                // Only objects on the Cards layer are hit, and the Contains check ignores any card
                // object not created by this component.
                GameObject hitObj = CameraController.Instance.RaycastObjectFromMousePosition(CameraController.UserLayers.Cards, null);

                if (hitObj != null && cardObjects.Contains(hitObj))
                {
                    SelectCard(hitObj);
                }
            }
        }

        private void SelectCard(GameObject cardObject)
        {
            // The animation runs before selectedCard is updated, because it uses the old value to
            // lower the previous card.
            AnimateCardSelection(cardObject);
            HandleCardSelection(cardObject);

            selectedCard = cardObject;
        }

        private void HideCards()
        {
            foreach (GameObject card in cardObjects)
            {
                card.transform.SetParent(null);
                // The card is detached and then destroyed after 0.1 seconds.
                Destroy(card, 0.1f);
            }
            cardObjects.Clear();
        }

        /// <summary>
        /// Finds the first prepared action whose selected card's progress-card id is in the clicked
        /// card's CardIds and binds it to the confirm button. The ids match because
        /// UpdateCardComponent stored each card's id. Without a card component or a confirm button,
        /// nothing happens.
        /// </summary>
        private void HandleCardSelection(GameObject cardObject)
        {
            CyrevioGameCardComponent cardComponent = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
            if (cardComponent != null && confirmButton != null)
            {
                foreach(CommonGameActionState action in cardActions)
                {
                    int id = action.CyrevioGameActionState.AsSpy.PlayerCards[action.CyrevioGameActionState.AsSpy.SelectedCard].AsProgressCard.Id;
                    if(cardComponent.CardIds.Contains(id))
                    {
                        // On confirm, the cards are hidden first and then the action the button
                        // hands back is played.
                        CyrevioConfirmBuildButton.ActionPlayedDelegate confirmDelegate = confirmedAction =>
                        {
                            HideCards();
                            UnityPlayerController.Instance.PlayAction(confirmedAction);
                        };

                        confirmButton.SetAction(action, confirmDelegate);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces CardIds with a one-element list holding the given id, copies the card type and
        /// progress data, then refreshes the card's display.
        /// </summary>
        private void UpdateCardComponent(GameObject cardObject, GameCard card, int cardId)
        {
            CyrevioGameCardComponent cardComponent = cardObject.GetComponentInChildren<CyrevioGameCardComponent>();
            cardComponent.CardIds = new List<int>();
            cardComponent.CardIds.Add(cardId);
            cardComponent.GameCard.Type = card.Type;
            cardComponent.GameCard.AsProgressCard = card.AsProgressCard;
            cardComponent.UpdateCard();
        }

        private void AnimateCardSelection(GameObject cardObject)
        {
            if (selectedCard != null)
            {
                Vector3 pos = selectedCard.transform.position;
                pos.y -= cardSelectOffset;
                selectedCard.transform.position = pos;
            }

            Vector3 pos2 = cardObject.transform.position;
            pos2.y += cardSelectOffset;
            cardObject.transform.position = pos2;
        }
    }
}
