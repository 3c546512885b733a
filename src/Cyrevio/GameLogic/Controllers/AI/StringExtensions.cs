/*
 * Adds a string extension method that joins a string to itself a given number of times.
 */
using System;
using System.Linq;

namespace Cyrevio.GameLogic.Controllers.AI
{
    public static class StringExtensions
    {
        public static string Repeat(this string s, int n)
        {
            // Flattens n copies of s into one char array, so "ab".Repeat(3) gives "ababab"; n of 0
            // gives an empty string, and a negative n makes Enumerable.Range throw.
            return new String(Enumerable.Range(0, n).SelectMany(x => s).ToArray());
        }
    }
}
