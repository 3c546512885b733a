/*
 * A ScriptableObject asset created from the editor menu that maps each AI card type and strategy
 * class pair to an integer score, stored as a nested list that GetValue searches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Rivals.AI
{
	[CreateAssetMenu(menuName = "Rivals/AI/StrategyClassCardTypeTable")]
	public class StrategyClassCardTypeTable : ScriptableObject {

		[SerializeField]
		private List<CardTypeTableEntry> cardTypeEntries = new List<CardTypeTableEntry>();

		public StrategyClassCardTypeTable ()
		{
		}

		/// <summary>
		/// Scans in list order and returns the first value matching both card type and strategy
		/// class; later duplicates are ignored and a missing pair yields 0.
		/// </summary>
		public int GetValue(RivalsAICardType cardType,RivalsAIStrategyClass strategyClass)
		{
			foreach (CardTypeTableEntry cardEntry in cardTypeEntries)
			{
				if (cardEntry.type == cardType)
				{
					foreach (StrategyClassTableEntry stratEntry in cardEntry.strategyClassEntries)
					{
						if (stratEntry.strategyClass == strategyClass)
						{
							return stratEntry.value;
						}
					}
				}
			}
			return 0;
		}
	}

	[Serializable]
	public class StrategyClassTableEntry
	{
		public RivalsAIStrategyClass  strategyClass;
		public int value;
	}
	[Serializable]
	public class CardTypeTableEntry
	{
		public RivalsAICardType type;
		public List<StrategyClassTableEntry> strategyClassEntries = new List<StrategyClassTableEntry>();
	}
}
