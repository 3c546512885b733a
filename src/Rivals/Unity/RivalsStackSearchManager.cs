/*
 * Holds one pending stack search at a time, passes it to a UI for display, and forwards the UI's
 * select, unselect, confirm and cancel actions to it. SelectCardsFromStack stores the callbacks,
 * while DisplayStack clears them, so confirming or cancelling a display-only search just resets
 * state. Confirm and Cancel each invoke their callback, when one is set, before clearing the
 * search and both callbacks.
 */
using UnityEngine;
using Rivals.GameLogic.View;
using Rivals.GameLogic.Model;
using System;

namespace Rivals.Unity {
	public class RivalsStackSearchManager : MonoBehaviour
	{
		public static RivalsStackSearchManager Instance { get; private set; }

		[SerializeField]
		RivalsStackSearchBaseUI stackSearchUI;
		public RivalsStackSearchBaseUI enemyHandCardSelection;

		private Action<RivalsStackSearch> confirmSelection;
		private Action cancelSelectionCallback;
		private RivalsStackSearch search;

		private void Awake()
		{
			Instance = this;
		}

		public void SelectCardsFromStack(RivalsStackSearch stackSearch, bool canBeCanceled, Action<RivalsStackSearch> _confirmSelection, string headlineKey = "", Action _cancelSelectionCallback = null)
		{
			search = stackSearch;
			confirmSelection = _confirmSelection;
			cancelSelectionCallback = _cancelSelectionCallback;

			SetupAndDisplaySearchUI(canBeCanceled, headlineKey);
		}

		public void DisplayStack(RivalsStackSearch stackSearch, string headlineKey)
		{
			search = stackSearch;
			confirmSelection = null;
			cancelSelectionCallback = null;

			SetupAndDisplaySearchUI(true, headlineKey);
		}

		private void SetupAndDisplaySearchUI(bool canBeCanceled, string headlineKey)
		{
			stackSearchUI.SetupAndShow(search, canBeCanceled);
		}

		/// <summary>
		/// Returns false when no search is pending. Otherwise, it returns the search's own answer
		/// on whether the card was added.
		/// </summary>
		public bool SelectElement(int elementIndex)
		{
			if(search == null)
			{
				return false;
			}
			return search.AddCardToSelection(elementIndex);
		}

		public void UnselectElement(int elementIndex)
		{
			if(search == null)
			{
				return;
			}
			search.RemoveCardFromSelection(elementIndex);
		}

		public void CancelSelection()
		{
			if(cancelSelectionCallback != null)
			{
				cancelSelectionCallback();
			}
			Reset();
		}

		public void ConfirmSelection()
		{
			if(confirmSelection != null)
			{
				// The callback receives the search with its current selection, before Reset clears
				// it.
				confirmSelection(search);
			}
			Reset();
		}

		void Reset()
		{
			search = null;
			confirmSelection = null;
			cancelSelectionCallback = null;
		}
	}
}
