/*
 * Mobile slot that keeps only the card index and card state, skipping the sprite, card UI and view
 * switching of the base slot.
 */
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Rivals.Unity {
	public class RivalsStackSearchBaseElementMobile : RivalsStackSearchBaseElement {
		public override void SetupElement (RivalsGameCardState card, int _cardIndex) {
			cardIndex			= _cardIndex;

			cardToDrag.UpdateWithoutAnimation (card, true, false);
		}

		public override void SwitchDisplayedCard(bool displayCardUI) {
			// not using cardUI, nor the 3D mesh
		}
	}
}
