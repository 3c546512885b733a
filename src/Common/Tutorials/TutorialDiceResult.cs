/*
 * Fixed dice values for a tutorial roll; the event die defaults to 0.
 */
using System;

namespace Common.Tutorials {
	[Serializable]
	public struct TutorialDiceResult {
		public int DiceOne;
		public int DiceTwo;
		public int EventDice;

		public TutorialDiceResult(int one, int two, int three = 0) {
			DiceOne = one;
			DiceTwo = two;
			EventDice = three;
		}
	}
}
