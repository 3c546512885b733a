/*
 * Supplies scripted tutorial dice: each list entry holds both dice for one round, selected by
 * round number.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using UnityEngine;

namespace Common.Ingame.TutorialHelpers
{
    public class TutorialRollDiceConfiguration : MonoBehaviour
    {
        [SerializeField]
        public List<DiceValue> diceResults = new List<DiceValue>();

        public List<int> GetDiceValues(int roundNumber)
        {
            // Round numbers index the list from zero, so a round at or beyond the list's count
            // throws ArgumentOutOfRangeException.
            DiceValue diceResult = diceResults[roundNumber];
            return new List<int>() {diceResult.DiceOne, diceResult.DiceTwo};
        }
    }
}
