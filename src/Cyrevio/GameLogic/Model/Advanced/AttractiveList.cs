/*
 * List of scored values that sorts itself lazily, highest attraction first, only when a finder
 * needs the order. The sorted flag records whether the order is current: Add(T, double) clears it
 * and Sort sets it. Every finder returns null on an empty list, and the predicate versions also
 * return null when nothing matches.
 */
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Model.Advanced
{
    public class AttractiveList<T> : List<Attractive<T>>
    {
        private bool sorted = false;

        public AttractiveList()
            : base()
        {
        }

        public void Add(T value, double attraction)
        {
            this.Add(new Attractive<T>(value, attraction));
            this.sorted = false;
        }

        public void Sort()
        {
            // The comparer compares b with a, which gives descending order. List.Sort is not
            // stable, so equal attractions may come out in any order.
            this.Sort((a, b) => b.Attraction.CompareTo(a.Attraction));
            this.sorted = true;
        }

        public Attractive<T> FindMostAttractive()
        {
            if (this.Count > 0)
            {
                if (!this.sorted)
                {
                    this.Sort();
                }

                return this[0];
            }

            return null;
        }

        public Attractive<T> FindLeastAttractive()
        {
            if (this.Count > 0)
            {
                if (!this.sorted)
                {
                    this.Sort();
                }

                // After the descending sort, the last element has the lowest attraction.
                return this[this.Count - 1];
            }

            return null;
        }

        public Attractive<T> FindMostAttractive(System.Func<T, bool> predicate)
        {
            if (this.Count > 0)
            {
                if (!this.sorted)
                {
                    this.Sort();
                }

                foreach (var a in this)
                {
                    if (predicate(a.Value))
                    {
                        return a;
                    }
                }
            }

            return null; 
        }

        public Attractive<T> FindLeastAttractive(System.Func<T, bool> predicate)
        {
            if (this.Count > 0)
            {
                if (!this.sorted)
                {
                    this.Sort();
                }

                // Reverses the list in place so the scan runs from lowest upward, then clears the
                // flag. The list stays in ascending order until a later finder sorts it again.
                this.Reverse();
                this.sorted = false;

                foreach (var a in this)
                {
                    if (predicate(a.Value))
                    {
                        return a;
                    }
                }
            }

            return null;
        }
    }
}
