/*
 * Displays one leaderboard row for a player or guild. Setup builds a LeaderboardEntry from the
 * given values and fills the rank, elo and name texts. It shows a medal sprite for ranks 1 to 3. A
 * right click asks subclasses for context-menu items and passes them to the shared context menu.
 * Toggling the row raises ShowAvatarEvent with the new state.
 */
using Common;
using Common.Screens;
using Common.Unity.UI;
using Common.Unity.UI.ToolTips;
using Common.Unity.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
	public class BaseLeaderboardEntry : MonoBehaviour
	{
		public enum LeaderBoardType
		{
			Player,
			Guild
		}

		[SerializeField]
		private LocalizedTextComponent nameText;

		[SerializeField]
		private LocalizedTextComponent rankText;

		[SerializeField]
		private LocalizedTextComponent eloText;

		[SerializeField]
		private Image firstRanksImage;

		[SerializeField]
		private Sprite gold;

		[SerializeField]
		private Sprite silver;

		[SerializeField]
		private Sprite bronze;

		[SerializeField]
		private Color rankFontColorWhenNotFirst = Color.white;

		[SerializeField]
		protected ToolTipComponent tooltipComponent;

		[SerializeField]
		private ClickHandler clickHandler;

		protected Color defaultColor;

		[SerializeField]
		private Toggle entryToggle;

		public LeaderboardEntry DataObject { get; protected set; }

		public LeaderBoardType LeaderboardType { get; protected set; }

		public event Action<BaseLeaderboardEntry, bool> ShowAvatarEvent;

		public event Action<BaseLeaderboardEntry> ShowElementProfileEvent;

		public void SetToggleActive(bool toggleActive)
		{
			entryToggle.SetToggleIsOn(toggleActive, true);
		}

		protected virtual void Awake()
		{
			// Captures the rank text colour set in the editor, so medal rows can restore it after
			// the row showed a lower rank.
			defaultColor = rankText.color;
		}

		/// <summary>
		/// The right-click subscription follows the enabled state, so disabled rows cannot open the
		/// menu.
		/// </summary>
		private void OnEnable()
		{
			if (clickHandler != null)
			{
				clickHandler.OnRightButtonClick += OnContextMenu;
			}
		}

		private void OnDisable()
		{
			if (clickHandler != null)
			{
				clickHandler.OnRightButtonClick -= OnContextMenu;
			}
		}

		public void SetInteractable(bool connected)
		{
			if (clickHandler != null)
			{
				clickHandler.enabled = connected;
			}
		}

		/// <summary>
		/// A rank of 0 or less means unranked and shows "-" for both rank and elo. Example: rank 2
		/// shows the silver sprite with the default colour, while rank 7 hides the medal and uses
		/// rankFontColorWhenNotFirst. Note that the LeaderboardEntry constructor takes elo before
		/// rank.
		/// </summary>
		public void Setup(string id, string entryName, long rank, int elo, LeaderBoardType leaderBoardType = LeaderBoardType.Player)
		{
			DataObject = new LeaderboardEntry(id, entryName, elo, rank, 0);
			rankText.text = ((rank > 0) ? rank.ToString() : "-");
			eloText.text = ((rank > 0) ? elo.ToString() : "-");
			nameText.text = entryName;
			if (rank > 0 && rank < 4)
			{
				Sprite sprite = gold;
				if (rank == 2)
				{
					sprite = silver;
				}
				else if (rank == 3)
				{
					sprite = bronze;
				}
				firstRanksImage.gameObject.SetActive(true);
				firstRanksImage.sprite = sprite;
				rankText.color = defaultColor;
			}
			else
			{
				firstRanksImage.gameObject.SetActive(false);
				rankText.color = rankFontColorWhenNotFirst;
			}
			// Each Setup call adds another listener, so calling Setup again on the same row raises
			// ShowAvatarEvent once per call.
			entryToggle.onValueChanged.AddListener(OnShowAvatar);
		}

		protected void OnShowAvatar(bool toggled)
		{
			if (this.ShowAvatarEvent != null)
			{
				this.ShowAvatarEvent(this, toggled);
			}
		}

		protected void OnShowElementProfile()
		{
			if (this.ShowElementProfileEvent != null)
			{
				this.ShowElementProfileEvent(this);
			}
		}

		/// <summary>
		/// The base row has no menu items and passes null to ShowMenu. Subclasses override this to
		/// supply entries.
		/// </summary>
		protected virtual List<ContextMenuEntryVO> GetContextMenuEntries()
		{
			return null;
		}

		private void OnContextMenu()
		{
			List<ContextMenuEntryVO> entries = GetContextMenuEntries();
			MonoBehaviourSingleton<ContextMenuController>.Instance.ShowMenu(entries);
		}
	}
}
