/*
 * Serializable data holder: a starting-strategy flag and two integer switch values.
 */
using System;

namespace Rivals.AI
{
    [Serializable]
    public class RivalsAICentralStrategyEntry
	{
        public bool isStartingStrategy;
        public int firstSwitch;
        public int secondSwitch;
    }
}
