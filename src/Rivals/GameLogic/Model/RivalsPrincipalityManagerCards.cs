/*
 * Keeps and queries the cards placed in a principality's grid. PlacedCards maps each grid position
 * to a stack of cards; the last element of a stack is the visible top card. The add, remove and
 * swap methods change these stacks and, unless told not to, then call
 * RivalsPrincipalityManager.UpdatePrincipality. TopPlacedCards is rebuilt from the stack tops, and
 * the category, special-field and dice-value hashes are rebuilt from TopPlacedCards, so the hashes
 * match the grid only after UpdateTopPlacedCards has run and then UpdateCardHashes. The query and
 * bonus methods read those hashes and the principality's effectors, so their answers are only as
 * current as the last rebuild.
 */
using Rivals.GameLogic.Rules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rivals.GameLogic.Model {
	public class RivalsPrincipalityManagerCards {
		/// <summary>
		/// The five unit categories that GetAllUnitCards walks; it is static, so any change to this
		/// list affects every instance.
		/// </summary>
		public static List<RivalsCardCategory> allUnitCategories = new List<RivalsCardCategory> () {
			RivalsCardCategory.Unit,
			RivalsCardCategory.UnitHero,
			RivalsCardCategory.UnitTradeShip,
			RivalsCardCategory.UnitShip,
			RivalsCardCategory.UnitSage
		};

		//INTERFACE ***************************************************************************************

		/// <summary>
		/// interface method to add a card to the game state
		/// </summary>
		public void AddCardToPosition (RivalsPrincipalityState principality, CardGridPosition position, RivalsGameCardState card, bool updatePrincipality = true) {
			// The stack list is created on first placement, so a position that never held a card
			// has no key at all.
			if (!principality.PlacedCards.ContainsKey (position)) {
				principality.PlacedCards [position] = new List<RivalsGameCardState> ();
			}
			// Appending makes the new card the top card; any cards beneath it stay in the stack.
			principality.PlacedCards [position].Add (card);
			// Passing false lets a caller make several placements and refresh the principality
			// once at the end.
			if (updatePrincipality) {
				RivalsPrincipalityManager.UpdatePrincipality (principality);
			}

		}

		/// <summary>
		/// interface method to remove a card from the game state
		/// </summary>
		/// <param name="position">Position.</param>
		public void RemoveCardAtPosition (RivalsPrincipalityState principality, CardGridPosition position, bool updatePrincipality = true) {
			// GetCardAtPosition returns null for a missing key or an empty stack, so removing from
			// an empty position does nothing instead of throwing.
			RivalsGameCardState card = GetCardAtPosition (principality, position);
			if (card == null) {
				return;
			}
			// Only the top card is removed, so the card beneath it becomes the visible card.
			principality.PlacedCards [position].RemoveAt (principality.PlacedCards [position].Count - 1);
			if (updatePrincipality) {
				RivalsPrincipalityManager.UpdatePrincipality (principality);
			}
		}

		/// <summary>
		/// interface method to SWAP TWO CARDS
		/// </summary>
		public void SwapCardsAtPositions (RivalsPrincipalityState principality, CardGridPosition positionOne, CardGridPosition positionTwo) {
			// Both lookups go through the static RivalsPrincipalityManager.cards instance rather
			// than this one.
			RivalsGameCardState cardOne = RivalsPrincipalityManager.cards.GetCardAtPosition (principality, positionOne);
			RivalsGameCardState cardTwo = RivalsPrincipalityManager.cards.GetCardAtPosition (principality, positionTwo);
			// Both positions must hold at least one card; otherwise neither stack moves.
			if (cardOne == null || cardTwo == null) {
				return;
			}
			// Whole stacks are exchanged, not just the top cards. The copy is needed because the
			// next line clears the original list object. Example: A holds [a1, a2] and B holds
			// [b1]; afterwards A holds [b1] and B holds [a1, a2].
			RivalsGameCardState [] localCardListCopy = new RivalsGameCardState[principality.PlacedCards [positionOne].Count];
			principality.PlacedCards [positionOne].CopyTo (localCardListCopy);
			principality.PlacedCards [positionOne].Clear ();
			principality.PlacedCards [positionOne] = principality.PlacedCards [positionTwo];
			principality.PlacedCards [positionTwo] = localCardListCopy.ToList ();
			// Every card in both moved stacks gets its GridPosition rewritten so that its data
			// agrees with the dictionary key. Methods such as GetAdjacentCity compare GridPosition
			// values.
			foreach (RivalsGameCardState card in principality.PlacedCards [positionOne]) {
				card.CardData.GridPosition = positionOne;
			}
			foreach (RivalsGameCardState card in principality.PlacedCards [positionTwo]) {
				card.CardData.GridPosition = positionTwo;
			}
			// A swap always refreshes the principality; there is no flag to defer it.
			RivalsPrincipalityManager.UpdatePrincipality (principality);
		}

		//READ ONLY METHODS *******************************************************************************
#region "READ ONLY METHODS
		public RivalsGameCardState GetCardAtPosition (RivalsPrincipalityState principality, CardGridPosition position) {
			// A null position returns null rather than throwing.
			if (position == null || !principality.PlacedCards.ContainsKey (position)) {
				return null;
			}

			int amount = principality.PlacedCards [position].Count;
			if (amount <= 0) {
				return null;
			}

			// The last element of the stack is the top card.
			return principality.PlacedCards [position] [amount - 1];
		}

		/// <summary>
		/// The list is emptied and refilled with one entry for each position whose stack is not
		/// empty. Empty stacks left behind by removals are skipped.
		/// </summary>
		public void UpdateTopPlacedCards (RivalsPrincipalityState principality) {
			principality.TopPlacedCards.Clear ();
			foreach (var item in principality.PlacedCards) {
				RivalsGameCardState card = GetCardAtPosition (principality, item.Key);
				if (card == null) {
					continue;
				}

				principality.TopPlacedCards.Add (card.CardData);
			}
		}

		/// <summary>
		/// Returns null, not an empty list, unless the card's placing type is CenterCity or
		/// CenterSettlement, so callers must check for null.
		/// </summary>
		public List<RivalsGameCardState> GetAdjacentRegionsForSettlement (RivalsPrincipalityState principality, RivalsGameCardState card) {
			if (card.CardData.GetCardDefinition ().PlacingType != RivalsCardLocations.CenterCity && card.CardData.GetCardDefinition ().PlacingType != RivalsCardLocations.CenterSettlement) {
				return null;
			}

			List<RivalsGameCardState> adjacentList = new List<RivalsGameCardState> ();
			// A single position object is reused for all four lookups, with only its coordinates
			// changed between them.
			CardGridPosition localPosition = CardGridPosition.CreateEmpty ();

			// The four diagonal cells in columns x+1 and x-1 are checked at rows 1 and -1,
			// whatever row the settlement itself is in. Example: a settlement at (4,0) checks
			// (5,1), (5,-1), (3,1) and (3,-1), and keeps only CenterRegion cards.
			localPosition.PositionX = card.CardData.GridPosition.PositionX + 1;
			localPosition.PositionY = 1;
			RivalsGameCardState adjacentCardOne = GetCardAtPosition (principality, localPosition);
			if (adjacentCardOne != null && adjacentCardOne.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardOne);
			}

			localPosition.PositionY = -1;
			RivalsGameCardState adjacentCardTwo = GetCardAtPosition (principality, localPosition);
			if (adjacentCardTwo != null && adjacentCardTwo.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardTwo);
			}

			localPosition.PositionX = card.CardData.GridPosition.PositionX - 1;
			localPosition.PositionY = 1;
			RivalsGameCardState adjacentCardThree = GetCardAtPosition (principality, localPosition);
			if (adjacentCardThree != null && adjacentCardThree.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardThree);
			}

			localPosition.PositionY = -1;
			RivalsGameCardState adjacentCardFour = GetCardAtPosition (principality, localPosition);
			if (adjacentCardFour != null && adjacentCardFour.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardFour);
			}
			return adjacentList;
		}

		/// <summary>
		/// Looks in the same row two columns to each side. Example: a region at (5,1) checks (7,1)
		/// and (3,1). The result is an empty list, never null, when nothing matches.
		/// </summary>
		public List<RivalsGameCardState> GetAdjacentRegionsForRegion (RivalsPrincipalityState principality, CardGridPosition cardPosition) {
			List<RivalsGameCardState> adjacentList = new List<RivalsGameCardState> ();
			CardGridPosition localPosition = CardGridPosition.CreateEmpty ();

			localPosition.PositionX = cardPosition.PositionX + 2;
			localPosition.PositionY = cardPosition.PositionY;
			RivalsGameCardState adjacentCardOne = GetCardAtPosition (principality, localPosition);
			if (adjacentCardOne != null && adjacentCardOne.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardOne);
			}

			localPosition.PositionX = cardPosition.PositionX - 2;
			RivalsGameCardState adjacentCardTwo = GetCardAtPosition (principality, localPosition);
			if (adjacentCardTwo != null && adjacentCardTwo.CardData.GetCardDefinition ().PlacingType == RivalsCardLocations.CenterRegion) {
				adjacentList.Add (adjacentCardTwo);
			}
			return adjacentList;
		}

		public HashSet<RivalsCardData> GetHorizontalNeighborFieldData (RivalsPrincipalityState principality, CardGridPosition gridPosition) {
			HashSet<RivalsCardData> result = new HashSet<RivalsCardData> ();
			int i = gridPosition.PositionY;
			// The row is clamped to the range -1 to 1. Example: a card at (4,2) looks at (3,1) and
			// (5,1).
			i = UnityEngine.Mathf.Clamp (i, -1, 1);
			CardGridPosition gridPositionLeft = new CardGridPosition (gridPosition.PositionX - 1, i);
			RivalsGameCardState cardOnLeft = GetCardAtPosition (principality, gridPositionLeft);
			CardGridPosition gridPositionRight = new CardGridPosition (gridPosition.PositionX + 1, i);
			RivalsGameCardState cardOnRight = GetCardAtPosition (principality, gridPositionRight);

			if (cardOnLeft != null) {
				result.Add (cardOnLeft.CardData);
			}
			if (cardOnRight != null) {
				result.Add (cardOnRight.CardData);
			}
			return result;
		}

		public HashSet<RivalsCardData> GetCornerNeighborFieldData (RivalsPrincipalityState principality, CardGridPosition gridPosition) {
			HashSet<RivalsCardData> result = new HashSet<RivalsCardData> ();
			// Each corner position from QuadGridUtil is looked up, and empty positions are
			// skipped; the HashSet collapses duplicate card data.
			List<CardGridPosition> cardGridCorners = Utilities.QuadGridUtil.GetGridCorners (gridPosition);
			foreach (CardGridPosition cardPosition in cardGridCorners) {
				RivalsGameCardState cornerCard = GetCardAtPosition (principality, cardPosition);
				if (cornerCard != null) {
					result.Add (cornerCard.CardData);
				}
			}
			return result;
		}

		public RivalsCardData GetAdjacentCity (RivalsPrincipalityState principality, RivalsCardData cardData) {
			// Matches on column only and returns the first hashed city with the same PositionX, or
			// null if there is none. It depends on the category hash being current.
			List<RivalsCardData> cities = GetHashedCardsByCategory (principality, RivalsCardCategory.City);
			foreach (RivalsCardData city in cities) {
				if (city.GridPosition.PositionX == cardData.GridPosition.PositionX) {
					return city;
				}
			}
			return null;
		}

		/// <summary>
		/// A missing category gets an empty list stored for it. The list returned is the cached
		/// list itself, so changing it changes the hash.
		/// </summary>
		public List<RivalsCardData> GetHashedCardsByCategory (RivalsPrincipalityState principality, RivalsCardCategory cat) {
			if (!principality.HashedCardsByCategory.ContainsKey (cat)) {
				principality.HashedCardsByCategory.Add (cat, new List<RivalsCardData> ());
			}
			return principality.HashedCardsByCategory [cat];
		}

		/// <summary>
		/// Results come in the order Unit, UnitHero, UnitSage, UnitShip, UnitTradeShip.
		/// </summary>
		public List<RivalsCardData> GetCardsOfAllUnitSubTypes (RivalsPrincipalityState principality) {
			List<RivalsCardData> cards = new List<RivalsCardData> ();
			cards.AddRange (GetHashedCardsByCategory (principality, RivalsCardCategory.Unit));
			cards.AddRange (GetHashedCardsByCategory (principality, RivalsCardCategory.UnitHero));
			cards.AddRange (GetHashedCardsByCategory (principality, RivalsCardCategory.UnitSage));
			cards.AddRange (GetHashedCardsByCategory (principality, RivalsCardCategory.UnitShip));
			cards.AddRange (GetHashedCardsByCategory (principality, RivalsCardCategory.UnitTradeShip));
			return cards;
		}

		/// <summary>
		/// Returns the live cached list, not a copy.
		/// </summary>
		public List<RivalsCardData> GetAllCards (RivalsPrincipalityState principality) {
			return principality.HashedCardsAny;
		}

		/// <summary>
		/// Scans every hashed card and matches on ThemeCardDefinition.Id.
		/// </summary>
		public List<RivalsCardData> GetCardsOfType (RivalsPrincipalityState principality, RivalsCardIds cardID) {
			List<RivalsCardData> result = new List<RivalsCardData> ();
			foreach (RivalsCardData card in principality.HashedCardsAny) {
				if (card.ThemeCardDefinition.Id == cardID) {
					result.Add (card);
				}
			}
			return result;
		}

		public List<RivalsCardData> GetCardsOfTypes (RivalsPrincipalityState principality, HashSet<RivalsCardIds> cardIDs) {
			List<RivalsCardData> result = new List<RivalsCardData> ();
			foreach (RivalsCardData card in principality.HashedCardsAny) {
				if (cardIDs.Contains (card.ThemeCardDefinition.Id)) {
					result.Add (card);
				}
			}
			return result;
		}

		public List<RivalsCardData> GetDiscardableBoardCards (RivalsPrincipalityState principality) {
			List<RivalsCardData> result = new List<RivalsCardData> ();
			foreach (RivalsCardData card in principality.HashedCardsAny) {
				// Whether a card counts as discardable is decided entirely by
				// ThemeDiscardBoardCardRule from the card's definition.
				if (ThemeDiscardBoardCardRule.CanBoardCardBeDiscarded (card.GetCardDefinition ())) {
					result.Add (card);
				}
			}
			return result;
		}

		public List<RivalsCardData> GetAllUnitCards (RivalsPrincipalityState principality) {
			List<RivalsCardData> result = new List<RivalsCardData> ();
			foreach (RivalsCardCategory cardCategory in allUnitCategories) {
				result.AddRange (GetHashedCardsByCategory (principality, cardCategory));
			}
			return result;
		}

		#endregion

		//PRIVATE UPDATE HASHES ***************************************************************************
		#region "PRIVATE UPDATE HASHES"

		public void UpdateCardHashes (RivalsPrincipalityState principality) {
			// All four caches are cleared before they are refilled from TopPlacedCards, so a stale
			// TopPlacedCards produces stale hashes.
			principality.HashedCardsAny.Clear ();
			principality.HashedSpecialResourceFields.Clear ();
			principality.HashedCardsByCategory.Clear ();
			principality.RegionCardAmountsByDiceValue.Clear ();
			AddTopPlacedCardsToCardHashes (principality);
		}

		private void AddTopPlacedCardsToCardHashes (RivalsPrincipalityState principality) {
			foreach (RivalsCardData cardData in principality.TopPlacedCards) {
				AddCardToCardHashes (principality, cardData);
			}
		}

		/// <summary>
		/// Each card is added to HashedCardsAny and to its category list. It is also added to the
		/// special-field list when it is a special resource field. Region cards are also counted by
		/// dice value.
		/// </summary>
		private void AddCardToCardHashes (RivalsPrincipalityState principality, RivalsCardData cardData) {
			RivalsGameCardDefinition cardDef = cardData.GetCardDefinition ();
			principality.HashedCardsAny.Add (cardData);
			if (!principality.HashedCardsByCategory.ContainsKey (cardDef.Category)) {
				principality.HashedCardsByCategory.Add (cardDef.Category, new List<RivalsCardData> ());
			}
			principality.HashedCardsByCategory [cardDef.Category].Add (cardData);
			if (cardData.IsSpecialResourceField ()) {
				principality.HashedSpecialResourceFields.Add (cardData);
			}
			if (cardDef.Category == RivalsCardCategory.Region) {
				AddRegionCardToMarketplaceHash (principality, cardData);
			}
		}

		/// <summary>
		/// Region cards are grouped first by DiceProductionValue and then by resource type, and
		/// each region card passes an amount of 1 for its own pair.
		/// </summary>
		private void AddRegionCardToMarketplaceHash (RivalsPrincipalityState principality, RivalsCardData cardData) {
			int diceValue = cardData.GetCardDefinition ().DiceProductionValue;
			RivalsCardAttribute region = cardData.GetResourceType ();
			if (!principality.RegionCardAmountsByDiceValue.ContainsKey (diceValue)) {
				principality.RegionCardAmountsByDiceValue.Add (diceValue, new Dictionary<RivalsCardAttribute, int> ());
			}
			BaseBuildRule.AddAttributeToDictionary (principality.RegionCardAmountsByDiceValue [diceValue], region, 1);
		}
		#endregion

		//BONUSES *****************************************************************************************
		#region "BONUSES"

		/// <summary>
		/// Gets the amount of allowed hand cards.
		/// 3 + Progress Points
		/// </summary>
		/// <returns>The amount of allowed hand cards.</returns>
		public int GetAmountOfAllowedHandCards (RivalsPrincipalityState principality) {
			// Base limit of 3 plus the principality's ProgressPoint amount. Example: 2 progress
			// points allow 5 hand cards.
			int amount = 3;
			amount += RivalsPrincipalityManager.regions.GetAttributeAmount (principality, RivalsCardAttribute.ProgressPoint);
			return amount;
		}

		/// <summary>
		/// Determines whether this instance has marketplace.
		/// </summary>
		/// <returns><c>true</c> if this instance has marketplace; otherwise, <c>false</c>.</returns>
		public bool HasMarketplace (RivalsPrincipalityState principality) {
			// Only the presence of the effector is checked; its values are ignored.
			return principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Marketplace);
		}
		/// <summary>
		/// Gets the bonus resources from Irmgard.
		/// </summary>
		/// <returns>The bonus resources from Irmgard.</returns>
		public int GetBonusResourcesFromIrmgard (RivalsPrincipalityState principality) {
			if (!principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Irmgard)) {
				return 0;
			}
			// Returns the Irmgard effector's AddValue, or 0 when that effector is absent.
			return principality.EffectorsPrincipality [PrincipalityEffectorID.Irmgard].AddValue;
		}

		/// <summary>
		/// Gets the Bpnus trading points from a Trading Base in the settlement.
		/// </summary>
		/// <returns>The Bpnus trading points from trading base.</returns>
		public int GetBpnusTradingPointsFromTradingBase (RivalsPrincipalityState principality) {
			if (!principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.TradingBase)) {
				return 0;
			}
			// Counts Marketplace and EOG_Harbor cards together. Example: AddValue 1 with one
			// marketplace and two harbors gives 3.
			List<RivalsCardData> marketPlaces = RivalsPrincipalityManager.cards.GetCardsOfType (principality, RivalsCardIds.Marketplace);
			List<RivalsCardData> harbors = RivalsPrincipalityManager.cards.GetCardsOfType (principality, RivalsCardIds.EOG_Harbor);
			int result = principality.EffectorsPrincipality [PrincipalityEffectorID.TradingBase].AddValue * (marketPlaces.Count + harbors.Count);
			return result;
		}

		/// <summary>
		/// Gets the bonus trading points from salt silo.
		/// </summary>
		/// <returns>The bonus trading points from salt silo.</returns>
		public int GetBonusTradingPointsFromSaltSilo (RivalsPrincipalityState principality) {
			if (!principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.SaltSilo)) {
				return 0;
			}
			// Trade ships multiplied by AddValue. Example: 2 trade ships with AddValue 1 give 2.
			int tradeShipAmount = GetHashedCardsByCategory (principality, RivalsCardCategory.UnitTradeShip).Count;
			int result = tradeShipAmount * principality.EffectorsPrincipality [PrincipalityEffectorID.SaltSilo].AddValue;
			return result;
		}

		/// <summary>
		/// Gets the bonus victory points from harbor.
		/// </summary>
		/// <returns>The bonus victory points from harbor.</returns>
		public int GetBonusVictoryPointsFromHarbor (RivalsPrincipalityState principality) {
			if (!principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Harbor)) {
				return 0;
			}
			// The bonus is a flat AddValue, not an amount per ship, granted once there are at
			// least 3 trade ships. Example: 2 ships give 0, and 3 or 5 ships both give AddValue.
			const int obvHarborCount = 3;
			int tradeShipAmount = GetHashedCardsByCategory (principality, RivalsCardCategory.UnitTradeShip).Count;
			if (tradeShipAmount < obvHarborCount) {
				return 0;
			}
			return principality.EffectorsPrincipality [PrincipalityEffectorID.Harbor].AddValue;
		}

		/// <summary>
		/// Determines whether the settlement is protected by Chapel from dice event.
		/// </summary>
		/// <returns><c>true</c> if the settlement is protected by Chapel from dice event; otherwise, <c>false</c>.</returns>
		public bool IsProtectedByChapel (RivalsPrincipalityState principality, int diceResult) {
			// Chapel123 covers dice results 1 to 3 and Chapel456 covers 4 to 6; a result outside 1
			// to 6 is never protected.
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Chapel123) && diceResult >= 1 && diceResult <= 3) {
				return true;
			}
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.Chapel456) && diceResult >= 4 && diceResult <= 6) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Setups the protection against E.O.T action cards dice list.
		/// </summary>
		/// <param name="principality">Principality.</param>
		public void SetupProtectionAgainstEOTActionCardsDiceList (RivalsPrincipalityState principality, ref List<int> protectionDicePossibilities) {
			// The caller's list is cleared and filled in place. The ref parameter is never
			// reassigned. With both effectors the list is 1 to 5; with neither it is empty.
			protectionDicePossibilities.Clear ();
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.ProtectionAgainstEOTActionCards_12)) {
				protectionDicePossibilities.Add (1);
				protectionDicePossibilities.Add (2);
			}
			if (principality.EffectorsPrincipality.ContainsKey (PrincipalityEffectorID.ProtectionAgainstEOTActionCards_345)) {
				protectionDicePossibilities.Add (3);
				protectionDicePossibilities.Add (4);
				protectionDicePossibilities.Add (5);
			}
		}
		#endregion

	}
}
