/*
 * Keeps the single best item seen, comparing the primary score, then the secondary, then the
 * tertiary. The first Add always wins, and a full tie keeps the earlier item. Example: Add(a, 3,
 * 1) then Add(b, 3, 2) leaves b with Primary 3.
 */
using System.Runtime.InteropServices;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class ChooseHighest<T>
    {
        public bool HasHighest;
        public T Highest;
        public double Primary = double.MaxValue;
        public double Secondary = double.MaxValue;
        public double Tertiary = double.MaxValue;

        public ChooseHighest([Optional]T defaultData)
        {
            Highest = defaultData;
        }

        /// <summary>
        /// Omitted keys default to MaxValue, so on a primary tie an item that omits the secondary
        /// beats one that passes a smaller value.
        /// </summary>
        public void Add(T data, double primary, double secondary = double.MaxValue, double tertiary = double.MaxValue)
        {
            if (!HasHighest || primary > Primary
                || (primary == Primary && (secondary > Secondary
                                            || (secondary == Secondary && tertiary > Tertiary))))
            {
                HasHighest = true;
                Primary = primary;
                Secondary = secondary;
                Tertiary = tertiary;
                Highest = data;
            }
        }
    }
}
