/*
 * Tutorial asset holding the chapter list plus scripted dice rolls and turn-keyed lists of
 * resources to rob and cards to draw. InitList replaces the chapters and rebuilds the dice list,
 * and GetDiceValues reads a round's dice.
 */
using System.Collections.Generic;
using UnityEngine;
using Common.Ingame.TutorialHelpers;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Common.GameLogic.Model;

namespace Common.Tutorials
{
    /// <summary>
    /// Each of these entries pairs a turn number with a resource or card type.
    /// </summary>
    [System.Serializable]
    public class ResourcesToRob
    {
        public int turnNumber;
        public ResourceIndex resourceId;
    }

    [System.Serializable]
    public class DevCardStack
    {
        public int turnNumber;
        public DevelopmentCardType cardType;
    }

    [System.Serializable]
    public class ProgressCardStack
    {
        public int turnNumber;
        public ProgressCardType cardType;
    }

    [CreateAssetMenu(fileName = "Ingame Tutorial", menuName = "Cyrevio/Tutorial", order = 1)]
    public class IngameTutorial : ScriptableObject
    {
        public GameObject original;
        public IngameTutorialChapter selectChapter;
        [SerializeField]
        private List<IngameTutorialChapter> chapterList = new List<IngameTutorialChapter>();
        public List<TutorialDiceResult> diceResults = new List<TutorialDiceResult>();
        public List<ResourcesToRob> resourceToRobList = new List<ResourcesToRob>();
        public List<DevCardStack> devCardStackList = new List<DevCardStack>();
        public List<ProgressCardStack> progressCardStackList = new List<ProgressCardStack>();

        public List<IngameTutorialChapter> ChapterList
        {
            get
            {
                return chapterList;
            }
        }

        public void InitList(List<IngameTutorialChapter> list, List<DiceValue> diceList)
        {
            // The list passed in is assigned, not copied.
            chapterList = list;

            // convert the strange dice custom data class in our List
            diceResults.Clear();
            foreach(DiceValue diceValue in diceList)
            {
                // Converted entries always get an event die of 0.
                TutorialDiceResult diceResult = new TutorialDiceResult(diceValue.DiceOne, diceValue.DiceTwo, 0);
                diceResults.Add(diceResult);
            }
        }

        /// <summary>
        /// roundNumber indexes the list directly, so an index past the end throws
        /// ArgumentOutOfRangeException. Dice 3, 4 and event 0 give [3, 4]; event die 2 gives [3, 4,
        /// 2].
        /// </summary>
        public List<int> GetDiceValues( int roundNumber )
        {
            TutorialDiceResult dice = diceResults[roundNumber];
            List<int> result = new List<int>() { dice.DiceOne, dice.DiceTwo };
            if( dice.EventDice > 0)
            {
                result.Add(dice.EventDice);
            }
            return result;
        }
    }
}
