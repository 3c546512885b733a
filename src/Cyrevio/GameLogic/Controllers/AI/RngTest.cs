/*
 * Collects dice-roll frequency tables from freshly seeded FastRandom instances. Each trial seeds a
 * new generator from four values drawn from one outer generator and tallies its first rolls.
 */
using Cyrevio.GameLogic.Controllers.AI;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic;
using Common.GameLogic.Model;
using UnityEngine;

namespace Cyrevio.GameLogic.Controllers.AI
{
    class RngTest
    {
        public static void Test1()
        {
            int[][] results = new int[][]
            {
                new int[6], new int[6], new int[6],
                new int[6], new int[6], new int[6]
            };

            var rand = new FastRandom();
            for( int i = 0; i < 100000; i++ )
            {
                var n = new FastRandom( rand.NextUInt(), rand.NextUInt(), rand.NextUInt(), rand.NextUInt() );

                var a = n.Next( 1, 7 );
                var b = n.Next( 1, 7 );
                var c = n.Next( 1, 7 );

                // Indexing with a - 1 into six slots relies on Next(1, 7) returning 1 to 6. Cell
                // [a-1][b-1] counts each pairing of first and second roll.
                results[a - 1][b - 1]++;
            }
        }

        public static void Test2()
        {
            int[][] results = new int[][]
            {
                new int[13], new int[13], new int[13], new int[13], new int[13], new int[13],
                new int[13], new int[13], new int[13], new int[13], new int[13], new int[13],
                new int[13]
            };

            var rand = new FastRandom();
            for( int i = 0; i < 100000; i++ )
            {
                var n = new FastRandom( rand.NextUInt(), rand.NextUInt(), rand.NextUInt(), rand.NextUInt() );

                var a = n.Next( 1, 7 );
                var b = n.Next( 1, 7 );

                var n2 = new FastRandom( rand.NextUInt(), rand.NextUInt(), rand.NextUInt(), rand.NextUInt() );

                var c = n2.Next( 1, 7 );
                var d = n2.Next( 1, 7 );

                // Sums range from 2 to 12, so slots 0 and 1 stay zero. For example, rolls 3 and 4
                // from the first generator and 6 and 6 from the second increment results[7][12].
                results[a + b][c + d]++;
            }
        }
    }
}
