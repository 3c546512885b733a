/*
 * Shows the waiting state while a multiplayer match is set up: a status line, a cancel button that
 * raises CancelButtonClickEvent, and an animator whose fade_out flag Show clears and Hide sets.
 * Player updates change the view only for custom matches. SetPlayerNumbers, SetError and
 * SetWaitingForPlayersText all end in SetWaitingForText. The file also holds the AI picker pieces:
 * a comparer, a panel that sorts with it, and a slot entry.
 */
using System;
using System.Collections.Generic;
using Common.GameLogic;
using Common.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Button = UnityGameBase.Core.XUI.Button;

namespace GameHub.Screens
{
	public class CommonWaitForMultiplayerGameReferences : BaseMainMenuReferences
	{
		public LocalizedTextComponent playersFoundText;
		public Button cancelButton;
		public GameObject[] pendingAnimationGO;
		public Animator waitForOtherPlayersAnimation;
	}

	public class CommonWaitForMultiplayerGameScreen : BaseMainMenuScreen 
	{
		CommonWaitForMultiplayerGameReferences refs;
		public GameInformation GameInfo { get; set; }

		public event Action CancelButtonClickEvent;

		void OnCancelButtonClicked ()
		{
			if (CancelButtonClickEvent != null)
				CancelButtonClickEvent();
		}
		public override void Show(Action onDone = null)
		{
			base.Show(onDone);
			refs = screenInstance.GetComponentInChildren<CommonWaitForMultiplayerGameReferences>();
			refs.cancelButton.onClick.AddListener(OnCancelButtonClicked);
			FadeOutLoadingAnimation(false);
			SetupPlayers ();
		}

		public override void Hide(Action onDone = null)
		{
			// Clears every click listener on the button, including the one Show added.
			refs.cancelButton.onClick.RemoveAllListeners();
			FadeOutLoadingAnimation(true);
			base.Hide(onDone);
		}

		public void SetWaitingForAndJoinedPlayers (List<string> joined, List<string> waitingFor, List <string> declined)
		{
			SetupPlayers(joined, declined);
		}

		void SetupPlayers (List <string> joined = null, List<string> declined = null)
		{
			// Only custom matches react; in any other case the call returns before it touches the
			// view.
			if (GameInfo == null || GameInfo.Match != MatchType.CUSTOM_MATCH)
				return;
			
			var joinedCount =  joined != null ? joined.Count : 0;
			var declinedCount = declined != null ? declined.Count : 0;
			// Any joined or declined player stops the loading animation and shows the
			// cancelled-challenge text.
			if ((joinedCount > 0) || (declinedCount > 0))
			{
				FadeOutLoadingAnimation (true);
				SetErrorTexts();
			}
		}

		void FadeOutLoadingAnimation (bool fadeOut)
		{
			if(refs.waitForOtherPlayersAnimation != null)
				refs.waitForOtherPlayersAnimation.SetBool("fade_out", fadeOut);
		}

		public void SetWaitingForPlayersText ()
		{
			SetWaitingForText (new LString("match_searching_for"));
		}
		
		public void SetPlayerNumbers (long numberOfMatchedPlayers, long numberOfPlayersRequired = 0)
		{
			// When both counts are 0, the searching text is shown; 3 of 4 required uses the
			// specified form with both numbers, and 3 with no requirement uses the unspecified
			// form.
			if (numberOfMatchedPlayers == 0 && numberOfPlayersRequired == 0)
			{
				SetWaitingForPlayersText();
			}
			else
			{
				string text;
				if (numberOfPlayersRequired > 0)
				{
					text = new LString("match_players_in_specified").Params(numberOfMatchedPlayers, numberOfPlayersRequired);
				}
				else
				{
					text = new LString("match_players_in_unspecified").Params(numberOfMatchedPlayers);
				}
				SetWaitingForText(text);
			}
		}

		public void SetWaitingForText(string text)
		{
			if (refs.playersFoundText != null)
			{
				refs.playersFoundText.text = text;
			}
		}

		public void SetError (string text, List<string> offlinePlayerIds, List<string> ingamePlayerIds)
		{
			// The cancelled-challenge text is written first and then overwritten, so the caller's
			// text is what remains.
			SetErrorTexts ();
			SetWaitingForText(text);
			FadeOutLoadingAnimation (true);
		}

		void SetErrorTexts()
		{
			SetWaitingForText(new LString("match_cancelled_challenge"));
		}
	}

	public class AiSelectListComparer : IComparer<BasePlayerEntry>
	{
		public int Compare(BasePlayerEntry first, BasePlayerEntry second)
		{
			// Entries with an empty Id sort before all others, and two such entries compare as
			// equal.
			if (String.IsNullOrEmpty(first.DataObject.Id))
				return String.IsNullOrEmpty(second.DataObject.Id) ? 0 : -1;
			
			if (String.IsNullOrEmpty(second.DataObject.Id))
				return 1;

			// Otherwise names compare ordinally, so "Zed" comes before "alpha"; equal names fall
			// back to difficulty, so difficulty 1 comes before 3.
			int order = String.Compare(first.DataObject.Name, second.DataObject.Name, StringComparison.Ordinal);
			if (order == 0)
			{
				// if names match, sort the ai's according to the difficulty (ascending)
				order = first.DataObject.AiDifficulty < second.DataObject.AiDifficulty ? -1 : (first.DataObject.AiDifficulty > second.DataObject.AiDifficulty ? 1 : 0);
			}

			return order;
		}
	}

	public class AiSelectPanel : BaseMatchSelectPlayersPanel
	{
		protected override void SortEntries ()
		{
			entries.Sort(new AiSelectListComparer());
		}
		
		protected override string GetEmptyPanelText ()
		{
			// currentSearch fills the parameter of the not-found message.
			return new LString("search_ai_not_found").Params(currentSearch);
		}
	}

	public class AiSelectSlotEntry : BasePlayerEntry 
	{
		[SerializeField]
		protected Button button;

		public override void UpdateEntry (PlayerDetails f)
		{
			base.UpdateEntry (f);
			
			if (f != null)
			{
				button.onClick.AddListener(OnAddClicked);
			}

			// Renames the GameObject to "AI Entry: " plus the player's name, or "Empty" when no
			// player is given.
			name = "AI Entry: " + ((f != null) ? f.Name : "Empty");
		}
	}
}
