/*
 * Converts value chips into the chance of rolling their number with two six-sided dice. The table
 * has ten entries, for sums 2 to 12 without 7, so ToIndex shifts every number above 7 down by one
 * extra place.
 */
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Model.Advanced
{
    static class NumberChipRules
    {
        static double[] probability = { 1.0 / 36.0, 2.0 / 36.0, 3.0 / 36.0, 4.0 / 36.0, 5.0 / 36.0, 5.0 / 36.0, 4.0 / 36.0, 3.0 / 36.0, 2.0 / 36.0, 1.0 / 36.0 };

        public static List<ValueChipTypes> ResourceChipList = new List<ValueChipTypes>() { ValueChipTypes.N2, ValueChipTypes.N3, ValueChipTypes.N4, ValueChipTypes.N5, ValueChipTypes.N6, ValueChipTypes.N8, ValueChipTypes.N9, ValueChipTypes.N10, ValueChipTypes.N11, ValueChipTypes.N12 };

        public static double Probability(ValueChipTypes valueChip)
        {
            return probability[ToIndex(valueChip)];
        }

        public static int ToInt(this ValueChipTypes valueChip)
        {
            return (int)valueChip;
        }

        public static int ToIndex(ValueChipTypes valueChip)
        {
            int value = ToInt(valueChip);
            // Example: 8 gives 8 - 3 = 5, which reads 5/36; 6 gives 6 - 2 = 4, also 5/36. Values
            // below 2 or above 12 fall outside the table and throw IndexOutOfRangeException.
            return value < 7 ? value - 2 : value - 3;
        }

        public static ValueChipTypes FromInt(int value)
        {
            return (ValueChipTypes)value;
        }
    }
}
