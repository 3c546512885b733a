/*
 * Keeps the scene objects for one player's principality in step with a RivalsPrincipalityState. It
 * can build a state from the card objects under its transform, and it can create or refresh card
 * objects from a state. It also toggles highlights, dragging and the advantage tokens on the cards
 * it has placed. placedCards maps each grid position to the card component shown there and is the
 * lookup most methods use. LoadFromPrincipalityState creates that map, so it has to run before
 * UpdatePrincipalityState, CreateCard or any of the highlight calls.
 */
using System.Collections.Generic;
using Rivals.Unity.Components;
using UnityEngine;
using Rivals.Unity;
using Rivals.DragInput;

namespace Rivals.GameLogic.Model
{
public class RivalsPrincipalityView : QuadGridGameComponent
{
	#region public editor assigned variables
	[Header("Rivals Principality:")]
	public GameObject cardPrefab;

	[SerializeField]
	int playerId ;

	public GameObject tokenAdvantageStrength;
	public GameObject tokenAdvantageTrade;
	#endregion
    #region public properties
    public int PlayerId
    {
	    get { return playerId; }
	    private set { playerId = value; }
    }
    #endregion

	#region private

	/// <summary>
	/// Holds at most one component per grid position, so a later state for an occupied position
	/// updates the existing object instead of adding another. It stays null until
	/// LoadFromPrincipalityState assigns it.
	/// </summary>
	Dictionary<CardGridPosition, RivalsGameCardComponent> placedCards;


	#endregion
	#region public functions
	/// <summary>
	/// Builds a new state by walking the direct children of this transform. Each child needs both a
	/// QuadGridAlignedGameComponent and a RivalsGameCardComponent, because neither lookup result is
	/// checked for null.
	/// </summary>
	public RivalsPrincipalityState GeneratePrincipalityState()
	{
		RivalsPrincipalityState principality = RivalsPrincipalityState.CreateEmpty();

		foreach (Transform child in transform)
		{
			// Cards

			RivalsGameCardState cardState = RivalsGameCardState.CreateEmpty();

			QuadGridAlignedGameComponent comp = child.gameObject.GetComponent<QuadGridAlignedGameComponent>();
			RivalsGameCardComponent cardComponent = child.GetComponent<RivalsGameCardComponent>();

			// Rebuilding first means the rotation copied below comes from the freshly recreated
			// CurrentState.
			cardComponent.RecreateCurrentCardState(playerId);

			cardState.CardData.GridPosition = comp.PositionOnGrid;
			cardState.RotationState = cardComponent.CurrentState.RotationState;
			cardState.CardData.OwnerPlayerID = PlayerId;
			if ( cardComponent.ThemeDefinition != null )
				cardState.CardData.ThemeCardDefinition = cardComponent.ThemeDefinition;

			// Only the returned state receives the card; placedCards is not touched here, so the
			// view's own map is left as it was.
			RivalsPrincipalityManager.cards.AddCardToPosition(principality, comp.PositionOnGrid, cardState, false);
		}

		principality.PlayerId = PlayerId;

		return principality;
	}

	/// <summary>
	/// Replaces placedCards with an empty map without destroying any existing child objects. When
	/// isIngame is true, the manager updates the principality and the tokens are synced with
	/// playAudio false, so loading plays no gain sound.
	/// </summary>
	public void LoadFromPrincipalityState(RivalsPrincipalityState principality, int playerID, bool isIngame = true)
	{
		placedCards = new Dictionary<CardGridPosition, RivalsGameCardComponent>();

		if ( isIngame )
		{
			RivalsPrincipalityManager.UpdatePrincipality(principality);
			CheckShowTokens(principality, false);
		}
	}


	public void UpdatePrincipalityState(RivalsPrincipalityState state)
	{
		// Each position holds a list of cards, and the list overload shows only the last card in
		// each list.
		foreach (var item in state.PlacedCards)
		{
			CreateCardAtPosition(item.Value, item.Key);
		}
	}


	/// <summary>
	/// Checks if a token update has occured and updates the token in the scene.
	/// </summary>
	/// <param name="state">State.</param>
	public void CheckShowTokens(RivalsPrincipalityState state, bool playAudio = true)
	{
		// The previous visibility is read before SetActive so that sound plays only when a token
		// goes from hidden to shown. For example, a strength token that is already active and
		// stays true plays nothing.
		bool hadStrengthAdvantge = tokenAdvantageStrength.activeSelf;
		tokenAdvantageStrength.SetActive( state.HasStrengthAdvantage);
		bool hadTradeAdvantage = tokenAdvantageTrade.activeSelf;
		tokenAdvantageTrade.SetActive( state.HasTradeAdvantage);

		if(playAudio)
		{
			if( ( !hadStrengthAdvantge && state.HasStrengthAdvantage) || (!hadTradeAdvantage && state.HasTradeAdvantage))
				RivalsHandleAudio.Instance.OnGainAdvantageToken();
		}
	}

    public void CreateCard(ThemeCardDefinition definition, int playerID, CardGridPosition gridPosition )
    {
        // Routes through the shared placement path, so creating a card at an occupied position
        // refreshes the existing object instead of adding a second one.
        RivalsGameCardState cardState = RivalsGameCardState.CreateCard(definition, playerID, gridPosition, false);
        CreateCardAtPosition(cardState, gridPosition);
    }

    #endregion

	#region Handle Cards
	private void CreateCardAtPosition(List<RivalsGameCardState> cards, CardGridPosition gridPosition)
	{
		// A null or empty list does nothing. Otherwise the last element is shown; with three
		// cards, cards[2] is displayed.
		int count = cards == null ? 0 : cards.Count;
		if (cards == null || count <= 0)
		{
			return;
		}
		CreateCardAtPosition(cards[count - 1], gridPosition);
	}

	private void CreateCardAtPosition(RivalsGameCardState card, CardGridPosition gridPosition)
	{
		// On first placement the prefab is parented here and registered in the map, then snapped
		// to its position, given shadows and made non-draggable. An occupied position instead
		// reuses its component, passing true rather than false as the third argument.
		if (!placedCards.ContainsKey(gridPosition))
		{
			GameObject g = Instantiate(cardPrefab);
			g.transform.parent = transform;
			QuadGridAlignedGameComponent comp = g.GetComponent<QuadGridAlignedGameComponent>();
			RivalsGameCardComponent c = g.GetComponent<RivalsGameCardComponent>();

			placedCards.Add(gridPosition, c);

			comp.PositionOnGrid = gridPosition;
			comp.SnapWorldSpacePosition();

			c.UpdateFromDefinition(card, null, false, true);
			c.SetMeshCastShadows(true);
			c.SetCardDraggable(false);

            c.SafeRegisterHightlightManagement();
		}
		else
		{
			placedCards[gridPosition].UpdateFromDefinition(card, null, true, true);
		}

		// Runs after either branch, so the children are re-snapped after every placement or
		// refresh.
		SnapAllChildren();
	}

	public RivalsGameCardComponent GetCardComponentAtPosition(CardGridPosition position)
	{
		if( placedCards.ContainsKey(position) )
		{
			return placedCards[position];
		}
		return null;
	}

	public void HideCardHighlight(RivalsCardData card)
	{
		HideCardHighlight(card.GridPosition);
	}

	public void HideCardHighlight(CardGridPosition position)
	{
		RivalsGameCardComponent comp = GetCardComponentAtPosition(position);
		if( comp != null )
		{
			comp.HideHighlight();
		}
	}

	/// <summary>
	/// Does nothing for an empty position. The map entry is removed before the object is destroyed,
	/// so no lookup returns a destroyed component.
	/// </summary>
	public void RemoveCardComponentAtPosition(CardGridPosition position)
	{
		if( !placedCards.ContainsKey(position) )
			return;

		RivalsGameCardComponent c = GetCardComponentAtPosition(position);
		placedCards.Remove(position);
		Destroy(c.gameObject);
	}

	/// <summary>
	/// Acts only when both positions are occupied. It swaps three things: the grid-aligned view
	/// positions (only if both objects carry that component), the GridPosition in each card's data,
	/// and the map keys. The first position is copied before it is overwritten in each case.
	/// </summary>
	public void SwapCardsAtPositions(CardGridPosition positionA, CardGridPosition positionB)
	{
		if( placedCards.ContainsKey(positionA) && placedCards.ContainsKey(positionB) )
		{
			RivalsGameCardComponent comA = placedCards[positionA];
			RivalsGameCardComponent comB = placedCards[positionB];

			// Switch view positions
			QuadGridAlignedGameComponent cardAGridAligned = comA.GetComponent<QuadGridAlignedGameComponent>();
			QuadGridAlignedGameComponent cardBGridAligned = comB.GetComponent<QuadGridAlignedGameComponent>();
			if(cardAGridAligned != null && cardBGridAligned != null)
			{
				CardGridPosition tmpPos = cardAGridAligned.PositionOnGrid.Copy();
				cardAGridAligned.PositionOnGrid = cardBGridAligned.PositionOnGrid;
				cardBGridAligned.PositionOnGrid = tmpPos;

				// Adjust local temporary position on game board
				cardAGridAligned.SnapWorldSpacePosition();
				cardBGridAligned.SnapWorldSpacePosition();
			}

			// Switch actual positions
			CardGridPosition tmpPos2 = comA.currentState.CardData.GridPosition.Copy();
			comA.currentState.CardData.GridPosition = comB.currentState.CardData.GridPosition;
			comB.currentState.CardData.GridPosition = tmpPos2;

			// Update references
			placedCards.Remove(positionA);
			placedCards.Remove(positionB);
			placedCards.Add(positionB, comA);
			placedCards.Add(positionA, comB);
		}
	}

	public List<RivalsGameCardComponent> GetHighlightedCards()
	{
		List<RivalsGameCardComponent> highlighted = new List<RivalsGameCardComponent>();
		foreach( KeyValuePair<CardGridPosition, RivalsGameCardComponent> entry in placedCards )
		{
			if( entry.Value.IsHighlightActive() )
			{
				highlighted.Add(entry.Value);
			}
		}
		return highlighted;
	}

	public void HighlightCardAtPosition(CardGridPosition position, RivalsHighlightType colorType, bool showHighlight = true)
	{
		if( !placedCards.ContainsKey(position) )
		{
			return;
		}
		RivalsGameCardComponent comp = placedCards[position];
		if( showHighlight )
		{
			comp.ShowHighlight(colorType);
		}
		else
		{
			comp.HideHighlight();
		}
	}

	/// <summary>
	/// Highlights cards which have a attribute type which is in the costs dictionary.
	/// </summary>
	/// <param name="costs">Costs.</param>
	public void HighlightCardsForBuildCosts( Dictionary<RivalsCardAttribute, int> costs )
	{
		// A card is highlighted if it has any amount of any attribute named in costs; the cost
		// amounts themselves are ignored. Cards that don't match are not hidden, and a card
		// matching several keys gets ShowHighlight called once per match.
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			RivalsGameCardComponent comp = card.Value;
			RivalsGameCardState state = comp.currentState;

			foreach(KeyValuePair<RivalsCardAttribute, int> cost in costs)
			{
				if(state.GetTotalAttributesOfType( cost.Key ) > 0)
				{
					comp.ShowHighlight(RivalsHighlightType.PayResources);
				}
			}
		}
	}

	public void HideHighlightForCardOfResourceType( RivalsCardAttribute resourceType)
	{
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			RivalsGameCardComponent comp = card.Value;
			if( comp.currentState.CardData.GetResourceType() == resourceType)
			{
				comp.HideHighlight();
			}
		}
	}

	/// <summary>
	/// Highlights cards which have a resource attribute type equal to resourceType.
	/// </summary>
	/// <param name="resourceType">Resource type.</param>
	public void HighlightCardsForTradeResourceTypePay(RivalsCardAttribute resourceType)
	{
		// A card of the chosen type is highlighted only when its rotation amount is above zero.
		// Cards of other types, and matching cards at zero or below, are hidden.
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			RivalsGameCardComponent comp = card.Value;
			if(comp.currentState.CardData.GetResourceType() != resourceType)
			{
				comp.HideHighlight();
			}
			else
			{
				// If the resource is the chosen one, check for 0 cost
				if(comp.currentState.GetTotalAttributeAmountFromRotation() <= 0)
				{
					comp.HideHighlight();
				}
				else
				{
					comp.ShowHighlight(RivalsHighlightType.PayResources);
				}
			}
		}
	}

	public void HideAllHighlights()
	{
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			card.Value.HideHighlight();
		}
	}

	public void DisableDragForPlacedCards()
	{
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			// The handler is not null-checked, so every placed card must carry a
			// DragAndDropHandler.
			DragAndDropHandler handler = card.Value.GetComponent<DragAndDropHandler>();
			handler.isDraggable = false;
		}
	}

	/// <summary>
	/// Highlights cards which have a resource attribute that is different to resourceType.
	/// </summary>
	/// <param name="resourceType">Resource type.</param>
	public void HighlightCardsForTradeResourceTypeGain(RivalsCardAttribute resourceType)
	{
		// Non-resource cards and cards of the chosen type are hidden. Other resource cards are
		// highlighted when their amount does not exceed the rule's maximum; with a maximum of 3, a
		// card at 3 is shown and a card at 4 is hidden.
		foreach(KeyValuePair<CardGridPosition, RivalsGameCardComponent> card in placedCards)
		{
			RivalsGameCardComponent comp = card.Value;
			if(!comp.currentState.CardData.IsResource() || comp.currentState.CardData.GetResourceType() == resourceType)
			{
				comp.HideHighlight();
			}
			else
			{
				if(comp.currentState.GetTotalAttributeAmountFromRotation() > Rivals.GameLogic.Rules.BaseTradeResourceRule.GetMaximumAmountForPossibleGain() )
				{
					comp.HideHighlight();
				}
				else
				{
					comp.ShowHighlight(RivalsHighlightType.GainResources);
				}
			}
		}
	}

    /// <summary>
    /// Returns the live dictionary rather than a copy, so any change a caller makes alters this
    /// view's own map.
    /// </summary>
    public Dictionary<CardGridPosition, RivalsGameCardComponent> GetPlacedCardComponents()
    {
        return placedCards;
    }
	#endregion
}
}
