/*
 * Mobile multi-select for a stack search. The base sets up the search, each selectable element is
 * wired to OnElementClicked with its position, and taps add or remove card indices in the search.
 * The confirm control shows a selected/target count until enough cards are selected, then switches
 * to its image. Confirm and cancel are passed on to RivalsStackSearchManager.
 */
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using System.Text;

namespace Rivals.Unity {
	internal class RivalsStackSearchMobileUI : RivalsStackSearchMobileUIBase {
		public override void SetupAndShow(RivalsStackSearch newSearch, bool canCancel) {
			base.SetupAndShow (newSearch, canCancel);

			int index = 0;
			foreach (RivalsStackSearchBaseElement element in activeElementList) {
				RivalsStackSearchSelectableElement selectableElement	= element.GetComponent<RivalsStackSearchSelectableElement> ();
				if (selectableElement != null) {
					selectableElement.Select (false);
					selectableElement.SetupElement (index, OnElementClicked);
				}

				index++;
			}

			UpdateConfirmButton ();
		}

		private void OnElementClicked (RivalsStackSearchSelectableElement element, bool selected, int cardIndex) {
			RivalsStackSearchBaseElement baseElement	= element.GetComponent<RivalsStackSearchBaseElement> ();
			// Once enough cards are selected, a further selection is undone on the element and not
			// added to the search.
			if (selected) {
				if (search.AreEnoughCardsSelected ()) {
					element.Select (false);
				} else {
					search.AddCardToSelection (baseElement.GetCardIndex ());
				}
			} else {
				search.RemoveCardFromSelection (baseElement.GetCardIndex ());
			}

			UpdateConfirmButton ();
		}

		private void UpdateConfirmButton () {
			// While not enough cards are selected the count is shown, e.g. 1 selected with a
			// target of 3 gives "1/3".
			if (search.AreEnoughCardsSelected ()) {
				confirmButtonTextParent.SetActive (false);
				confirmButtonImage.enabled					= true;
			} else {
				confirmButtonTextParent.SetActive (true);
				confirmButtonImage.enabled					= false;

				StringBuilder sb			= new StringBuilder ();
				sb.Append (search.GetSelectedCardIndices().Count);
				sb.Append ("/");
				sb.Append (search.GetTargetSelectedCardAmount ());

				confirmButtonText.text		= sb.ToString ();
			}
		}

		protected override void OnClickedCancel (int unused) {
			// Ignored unless this search allows cancelling; the manager is told before the base
			// handler runs.
			if (!canBeCancelled) {
				return;
			}

			RivalsStackSearchManager.Instance.CancelSelection ();
			base.OnClickedCancel (-1);
		}

		protected override void OnClickedConfirm (int unused) {
			if (!search.AreEnoughCardsSelected ()) {
				return;
			}

			RivalsStackSearchManager.Instance.ConfirmSelection ();
			base.OnClickedConfirm (-1);
		}
	}
}
