/*
 * Builds the AI-side object for a card by switching on the card definition's Id and constructing
 * the matching AI card subclass with the given uid and location. Ids without a dedicated subclass
 * fall back to a plain RivalsAICardBase. The created object is neither kept nor returned here, so
 * any lasting effect has to come from the constructors themselves. GenerateListOfCards walks a
 * list of card states, gives each one the next uid, and advances the caller's counter through a
 * ref parameter so that later calls keep numbering on from where this one stopped.
 */
using Rivals.GameLogic.Model;
using System.Collections.Generic;

namespace Rivals.AI
{
	internal static class RivalsBrainCardFactory
	{
		/// <summary>
		/// Chooses the subclass only from the definition Id, so two cards with the same definition
		/// always get the same AI class, and each gets exactly one object.
		/// </summary>
		public static void GenerateCard(int uid, RivalsCardData cardData, RivalsAICardLocation loc)
		{
			switch (cardData.GetCardDefinition().Id)
			{
				case RivalsCardIds.ParishHall: 
					new ParishHallAICard(uid, cardData, loc);
					break;

				case RivalsCardIds.OreShip:
					new OreShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.LumberShip:
					new LumberShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.BrickShip:
					new BrickShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.WoolShip:
					new WoolShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.GrainShip:
					new GrainShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.GoldShip:
					new GoldShipAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Scout:
					new ScoutAiCard (uid, cardData, loc);
					break;

				case RivalsCardIds.Relocation:
					new RelocationAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.BrigittaTheWiseWoman:
					new BrigittaAICArd (uid, cardData, loc);
					break;

				case RivalsCardIds.MerchantCaravan:
					new MerchantCaravanAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Goldsmith:
					new GoldsmithAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Settlement:
					new SettlementAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Road:
					new RoadAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.City:
					new CityAiCard (uid, cardData, loc);
					break;

				case RivalsCardIds.Abbey:
					new AbbyAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.TollBridge:
					new TollBridgeAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.LargeTradeShip:
					new LargeTradeShipAICard (uid, cardData, loc);
					break;

                case RivalsCardIds.IronFoundry:
                    new IronFoundryAICard (uid, cardData, loc);
                    break;

                case RivalsCardIds.GrainMill:
                    new GrainMillAICard (uid, cardData, loc);
                    break;

                case RivalsCardIds.LumberCamp:
                    new LumberCampAICard (uid, cardData, loc);
                    break;
                
                case RivalsCardIds.WeaversShop:
                    new WeaverShopAICard (uid, cardData, loc);
                    break;

                case RivalsCardIds.BrickFactory:
                    new BrickFactoryAICard (uid, cardData, loc);
                    break;

				case RivalsCardIds.Austin:
					new AustinAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Inga:
					new IngaAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Harald:
					new HaraldAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Candamir:
					new CandamirAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Osmund:
					new OsmundAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Siglind:
					new SiglindAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Storehouse:
					new StorehouseAICard (uid, cardData, loc);
					break;

				case RivalsCardIds.Marketplace:
					new MarketplaceAICard (uid, cardData, loc);
					break;

				// Any Id not listed above, including new card Ids, still gets an AI object, but
				// only with the base class's default behaviour.
				default:
					new RivalsAICardBase (uid, cardData, loc);
					break;
			}
		}

		/// <summary>
		/// Example: with uid 5 and three cards, the cards get uids 5, 6 and 7 and the caller's uid
		/// ends at 8; an empty list leaves uid unchanged.
		/// </summary>
		internal static void GenerateListOfCards(List<RivalsGameCardState> cardList, RivalsAICardLocation location, ref int uid)
		{
			foreach (var card in cardList)
			{
				GenerateCard (uid, card.CardData, location);
				uid++;
			}
		}
	}
}
