using System;
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Utilities
{
    /// <summary>
    /// The seeded random the rules draw from: a xorshift generator over four words (X, Y, Z, W),
    /// so that its whole state fits into a RandomNumberState and a game replays the same from its state.
    /// </summary>
    public class FastRandom
    {
        /// <summary>
        /// The int-seed constructor keeps these three fixed and puts the seed into x, so equal
        /// seeds give equal sequences.
        /// </summary>
        private const uint DefaultY = 842502087, DefaultZ = 3579807591, DefaultW = 273326509;

        private uint x, y, z, w;

        /// <summary>
        /// Seeded from Environment.TickCount, so its sequence cannot be replayed from a seed.
        /// </summary>
        public FastRandom() : this(Environment.TickCount) { }

        public FastRandom(int seed) : this((uint)seed, DefaultY, DefaultZ, DefaultW) { }

        public FastRandom(uint x, uint y, uint z, uint w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
            if ((x | y | z | w) == 0)
            {
                this.y = DefaultY; // an all-zero xorshift state would only ever give zero
            }
        }

        /// <summary>
        /// A null state passes all zeros, which the constructor above turns into y = DefaultY.
        /// </summary>
        public FastRandom(RandomNumberState state)
            : this(state == null ? 0 : (uint)state.X, state == null ? 0 : (uint)state.Y,
                   state == null ? 0 : (uint)state.Z, state == null ? 0 : (uint)state.W) { }

        public RandomNumberState AsState()
        {
            return new RandomNumberState { X = x, Y = y, Z = z, W = w };
        }

        public uint NextUInt()
        {
            uint t = x ^ (x << 11);
            x = y;
            y = z;
            z = w;
            w = (w ^ (w >> 19)) ^ (t ^ (t >> 8));
            return w;
        }

        /// <summary>A value in [0, int.MaxValue].</summary>
        public int NextInt()
        {
            return (int)(NextUInt() & 0x7FFFFFFF);
        }

        /// <summary>A value in [0, maxValue).</summary>
        public int Next(int maxValue)
        {
            return Next(0, maxValue);
        }

        /// <summary>A value in [minValue, maxValue).</summary>
        public int Next(int minValue, int maxValue)
        {
            // An empty or inverted range returns minValue without drawing, so the state does not
            // advance.
            if (maxValue <= minValue)
            {
                return minValue;
            }
            // Next(1, 7) gives 1 + (NextUInt() % 6), a value from 1 to 6.
            return minValue + (int)(NextUInt() % (uint)(maxValue - minValue));
        }

        /// <summary>Shuffles the list in place (Fisher-Yates).</summary>
        public void ShuffleList<T>(ref List<T> list)
        {
            if (list == null)
            {
                return;
            }
            for (int i = list.Count - 1; i > 0; i--)
            {
                // j lies in [0, i], so an element may stay where it is. For three items, i = 2
                // picks j from 0 to 2, then i = 1 picks from 0 to 1.
                int j = Next(i + 1);
                T tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
        }
    }
}
