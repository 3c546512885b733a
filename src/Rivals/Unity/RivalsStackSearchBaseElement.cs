/*
 * One card slot of the stack search, holding a 2D card UI shown in the slot and a 3D card shown
 * while it is dragged. Awake records the drag handler's parent, local position and scale so a
 * dropped-back card can be restored. SwitchDisplayedCard swaps between the two views along with
 * their scales.
 */
using UnityEngine;
using UnityEngine.UI;

using Rivals.GameLogic.Model;

using Rivals.DragInput;

namespace Rivals.Unity {
	public class RivalsStackSearchBaseElement : MonoBehaviour {
		#region Fields

		/// <summary>
		/// 160/250 = 0.64 is applied to x and z only, so a scale of (1,1,1) becomes (0.64,1,0.64)
		/// while dragging.
		/// </summary>
		protected const float draggingScaleFactor			= 160f / 250f;

		[Header("Components:")]
		public Image cardImage;
		public RivalsGameCardComponent cardToDrag;
		public DragAndDropHandler dragHandler;
		public GameObject cardUIPrefab;
		public RectTransform cardUIParent;
		private RivalsCardUI cardUI;

		[Header("Display Elements:")]
		public GameObject cardDisplayUI;
		public GameObject cardDisplayMesh3D;

		protected Vector3 dragOriginLocalPosition;
		protected Vector3 dragOriginScale;
		protected Vector3 dragDraggingScale;

		protected Transform draggedParentTransform;
		protected int cardIndex								= -1;

		#endregion

		private void Awake () {
			draggedParentTransform	= dragHandler.transform.parent;
			dragOriginLocalPosition	= dragHandler.transform.localPosition;
			dragOriginScale			= dragHandler.transform.localScale;
			dragDraggingScale		= new Vector3 (dragOriginScale.x * draggingScaleFactor, dragOriginScale.y, dragOriginScale.z * draggingScaleFactor);
		}

		public virtual void SetupElement (RivalsGameCardState card, int _cardIndex) {
			cardIndex							= _cardIndex;

			cardImage.sprite					= RivalsCardTextures.Instance.GetCardSprite (card.CardData.GetCardDefinition ().Id);

			// display elements
			if (cardUI == null) {
				cardUI							= RivalsCardUI.CreateCardUIAndAddToParent (cardUIPrefab, cardUIParent);
			}
			cardUI.SetupCardCanvas (card);

			cardToDrag.UpdateWithoutAnimation (card, true, false);

			SwitchDisplayedCard (true);
		}

		public Vector3 GetDragOrigin () {
			return dragOriginLocalPosition;
		}

		public virtual void SwitchDisplayedCard (bool displayCardUI) {
			if (displayCardUI) {
				dragHandler.transform.localScale	= dragOriginScale;
			} else {
				dragHandler.transform.localScale	= dragDraggingScale;
			}

			cardDisplayUI.gameObject.SetActive (displayCardUI);
			cardDisplayMesh3D.gameObject.SetActive (!displayCardUI);
		}

		public void ReorderDraggedTransformToParent () {
			// World pose is kept when reparenting; the caller then restores the local position
			// from GetDragOrigin.
			dragHandler.transform.SetParent (draggedParentTransform, true);
		}

		public int GetCardIndex () {
			return cardIndex;
		}

		public RivalsGameCardState GetCardState () {
			return cardToDrag.currentState;
		}
	}
}
