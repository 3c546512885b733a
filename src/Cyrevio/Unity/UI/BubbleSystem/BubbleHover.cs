/*
 * Shows a tooltip panel while the pointer is over a bubble. Entering fades the panel in, moves it
 * onto the bubble and fills its text from the entry's tooltip; exiting fades it out. wasHit
 * records that the panel is open, so destroying the bubble during a hover still closes it.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.Unity.UI;

namespace Cyrevio.Unity.UI.BubbleSystem {
	[RequireComponent(typeof(BubbleEntry))]
	public class BubbleHover : MonoBehaviour {

		[SerializeField]
		private LocalizedTextComponent helpText;

		[SerializeField]
		private HoverHandler hoverHandler;
		[SerializeField]
		private FadeCanvasGroup fadeCG;
        [SerializeField]
        private RectTransform fadePositionObject;
        private bool wasHit;

		private BubbleEntry entry;

		private void Start()
		{
			entry = GetComponent<BubbleEntry>();
			hoverHandler.PointerExit += OnPointerExit;
			hoverHandler.PointerEnter += OnPointerEnter;
		}

		private void OnDestroy()
		{
			if (wasHit)
			{
				OnPointerExit();
			}
		}

		public void OnPointerEnter()
		{
			wasHit = true;
			fadeCG.ShowCanvas(true);
            // The panel is repositioned on every enter, so the panel follows whichever bubble is
            // hovered.
            fadePositionObject.position = transform.position;
			helpText.text = entry.GetToolTip();
		}

		public void OnPointerExit()
		{
			wasHit = false;
			fadeCG.ShowCanvas(false);
		}
	}

}
