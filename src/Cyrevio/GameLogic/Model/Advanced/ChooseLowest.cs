/*
 * Keeps the single lowest-scoring item seen, comparing the primary score, then the secondary, then
 * the tertiary. The first Add always wins despite the MaxValue starting scores, and a full tie
 * keeps the earlier item. Example: Add(a, 2, 5) then Add(b, 2, 4) leaves b.
 */
using System.Runtime.InteropServices;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class ChooseLowest<T>
    {
        public bool HasLowest;
        public T Lowest;
        public double Primary = double.MaxValue;
        public double Secondary = double.MaxValue;
        public double Tertiary = double.MaxValue;

        public ChooseLowest([Optional]T defaultData)
        {
            Lowest = defaultData;
        }

        /// <summary>
        /// Omitted keys default to MaxValue, so on a primary tie an item that passes a secondary
        /// beats one that omits it.
        /// </summary>
        public void Add(T data, double primary, double secondary = double.MaxValue, double tertiary = double.MaxValue)
        {
            if (!HasLowest || primary < Primary
                || (primary == Primary && (secondary < Secondary
                                            || (secondary == Secondary && tertiary < Tertiary))))
            {
                HasLowest = true;
                Primary = primary;
                Secondary = secondary;
                Tertiary = tertiary;
                Lowest = data;
            }
        }
    }
}
