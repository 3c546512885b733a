using UnityEngine;

namespace Rivals.Unity {
	// The fan layout of RivalsCardFanDisplayAndZoom: where each hand card lies in the card parent.
	public partial class RivalsCardFanDisplayAndZoom {
		private const float cardLayerOffset = 0.01f;

		/// <summary>
		/// Gets the position and scale of the hand card at cardIndex: the selected card is zoomed, the others lie side by side
		/// in their view order, xPadding apart, closer together once there are more than cardParentNormalPositionAmount cards.
		/// </summary>
		private void GetTransformForIndex(ref Vector3 position, ref Vector3 scale, int cardIndex, bool isWorldPosition, int viewOrderIndex) {
			if(cardIndex == selectedCardIndex && IsCardZoomAllowed()) {
				position = GetZoomLocalPosition();
				scale = GetZoomLocalScale();
			} else {
				int count = cardViewObjects.Count;
				int order = viewOrderIndex >= 0 ? viewOrderIndex : cardIndex;
				float padding = xPadding;
				if(count > cardParentNormalPositionAmount) {
					// Past cardParentNormalPositionAmount cards the fan keeps its total width and
					// squeezes the gaps instead. With xPadding 0.8 and 6 cards, padding is 0.8 * 3
					// / 5 = 0.48, so the spread stays 2.4.
					padding = xPadding * (cardParentNormalPositionAmount - 1) / (count - 1);
				}
				// Cards are centred on x = 0 and each later view order sits cardLayerOffset
				// higher. With 4 cards at 0.8, order 0 lies at x = -1.2 and order 3 at x = 1.2.
				position = new Vector3((order - (count - 1) * 0.5f) * padding, order * cardLayerOffset, 0f);
				scale = defaultCardLocalScale;
			}

			if(isWorldPosition) {
				position = cardParent.TransformPoint(position);
			}
		}
	}
}
