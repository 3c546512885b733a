	/*
	 * Maps an improvement category to a fixed list of progress card types: 10 for Science, 6 for
	 * Trade and 9 for Politics. Each getter builds a new list on every call, so callers can change
	 * the result without affecting later calls. Only the Science list is public on its own; the
	 * other two are reached through GetCardsByCategory.
	 */
	using System.Collections.Generic;
	using Cyrevio.GameLogic.Model;

	namespace Cyrevio.GameLogic.Rules{
		public static class CakCreateProgressCardRule {
			/// <summary>
			/// Any category other than Science, Politics or Trade returns null, so callers must
			/// handle a missing list.
			/// </summary>
			public static  List<ProgressCardType> GetCardsByCategory(CityImprovementType catType)
			{
				switch (catType) {
				case CityImprovementType.Science:
					return GetScienceCards();
				case CityImprovementType.Politics:
					return GetPoliticCards();
				case CityImprovementType.Trade:
					return GetTradeCards();
				default:
					return null;
				}
			}


			public static List<ProgressCardType> GetScienceCards()
			{
				List<ProgressCardType> scienceCards = new List<ProgressCardType> {
					ProgressCardType.Alchemist,
					ProgressCardType.Crane,
					ProgressCardType.Engineer,
					ProgressCardType.Inventor,
					ProgressCardType.Irrigation,
					ProgressCardType.Medicine,
					ProgressCardType.Mining,
					ProgressCardType.Printer,
					ProgressCardType.RoadBuilding,
					ProgressCardType.Smith,
				};
				return scienceCards;
			}

			private static List<ProgressCardType> GetTradeCards()
			{
				List<ProgressCardType> tradeCards = new List<ProgressCardType> {
					ProgressCardType.CommercialHarbor,
					ProgressCardType.MasterMerchant,
					ProgressCardType.Merchant,
					ProgressCardType.MerchantFleet,
					ProgressCardType.ResourceMonopoly,
					ProgressCardType.TradeMonopoly,
				};
				return tradeCards;
			}

			private static List<ProgressCardType> GetPoliticCards()
			{
				List<ProgressCardType> politicCards = new List<ProgressCardType> {
					ProgressCardType.Bishop,
					ProgressCardType.Constitution,
					ProgressCardType.Deserter,
					ProgressCardType.Diplomat,
					ProgressCardType.Intrigue,
					ProgressCardType.Saboteur,
					ProgressCardType.Spy,
					ProgressCardType.Warlord,
					ProgressCardType.Wedding,
				};
				return politicCards;
			}

		}
	}
