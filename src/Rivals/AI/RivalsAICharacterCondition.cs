/*
 * Decides whether a hand of cards fulfils a named character's entry conditions. A
 * RivalsAICharacterCondition asset stores a character name and a list of RivalsAIConditionSet
 * entries. meetsConditions turns the hand into card ids through GetCardIdsList and succeeds as
 * soon as every card of one set is among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rivals.GameLogic.Model;


namespace Rivals.AI
{
    [CreateAssetMenu(menuName = "Rivals/AI/CharacterCondition")]
    public class RivalsAICharacterCondition : ScriptableObject
    {
        [SerializeField]
        string characterName;
        [SerializeField]
        List<RivalsAIConditionSet> conditions = new List<RivalsAIConditionSet>();

        public string GetName()
		{
            return this.characterName;
		}

        /// <summary>
        /// Sets are alternatives and the cards within a set are all required. Presence is tested
        /// with Contains, so an id listed twice in a set is satisfied by a single copy in hand. An
        /// empty set matches every hand, and an empty conditions list gives false.
        /// </summary>
        public bool meetsConditions(List<RivalsGameCardState> handCards)
        {
            bool doesMeetCondition = false;
            List<RivalsCardIds> cardIdList = this.GetCardIdsList(handCards);
            
            foreach(RivalsAIConditionSet config in this.conditions)
			{
                Boolean containsAll=true;
                foreach (RivalsCardIds cardId in config.GetCards())
				{
                    if(!cardIdList.Contains( cardId ))
					{
                        containsAll = false;
                        break;
					}

				}
                if(containsAll)
				{
                    return true;
				}
			}

            return doesMeetCondition;
        }

        /// <summary>
        /// Keeps one id per hand card in hand order, duplicates included.
        /// </summary>
        private List<RivalsCardIds> GetCardIdsList(List<RivalsGameCardState> rivalsAiCards)
        {
            List<RivalsCardIds> ids = new List<RivalsCardIds>();
            foreach (RivalsGameCardState cardState in rivalsAiCards)
			{
                ids.Add(cardState.CardData.GetCardDefinition().Id);
			}
            return ids;
        }

    }

    /// <summary>
    /// One alternative in a character condition: a plain list of card ids, all of which must be in
    /// hand.
    /// </summary>
    [System.Serializable]
    public class RivalsAIConditionSet
    {
        [SerializeField]
        List<RivalsCardIds> cards = new List<RivalsCardIds>();

        public List<RivalsCardIds> GetCards()
		{
            return this.cards;
		}
    }
}
