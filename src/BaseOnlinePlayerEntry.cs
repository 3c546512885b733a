/*
 * Extends the shared player row with a status dot, a pending-request label and six expansion
 * icons. It relies on the base class to hold the current player and to call UpdatePlayerData or
 * ResetPlayerData when that player changes. Each refresh recolours the dot and hides the request
 * label. It then sets up every expansion icon, either dimmed by ownership or, when marking is
 * requested, coloured against the expansions selected for the match being joined.
 */
using Common.Net;
using GameHub.Screens;
using UnityEngine;
using UnityGameBase.Core.XUI;

public class BaseOnlinePlayerEntry : BasePlayerEntry
{
	[SerializeField]
	protected GameObject requestOutstandingText;

	[SerializeField]
	protected Image CyrevioBaseGameExpansionImage;

	[SerializeField]
	protected Image CyrevioSeaFarerExpansionImage;

	[SerializeField]
	protected Image CyrevioCitiesAndKnightsExpansionImage;

	[SerializeField]
	protected Image RivalsBaseGameExpansionImage;

	[SerializeField]
	protected Image RivalsAgeOfDarknessExpansionImage;

	[SerializeField]
	protected Image RivalsAgeOfEnlightenmentExpansionImage;

	[SerializeField]
	private Image onlineIndicator;

	[SerializeField]
	private float alphaForExpansionsNotAvailable = 0.3f;

	[SerializeField]
	private Color ownedExpansionColour = Color.white;

	[SerializeField]
	private Color missingExpansionColour = Color.red;

	[SerializeField]
	private Color onlineColour = Color.green;

	[SerializeField]
	private Color offlineColour = Color.grey;

	/// <summary>
	/// DataObject is null after UpdateEntry(null), so UpdateOnlineIndicator hides the status dot
	/// here rather than colouring it.
	/// </summary>
	public override void ResetPlayerData()
	{
		base.ResetPlayerData();
		UpdateOnlineIndicator();
		SetRequestOutstandingTextEnabled(false);
	}

	/// <summary>
	/// The base UpdateEntry path and player-change events reach this override, so by default icons
	/// are only dimmed and never marked red.
	/// </summary>
	public override void UpdatePlayerData()
	{
		UpdatePlayerData(false);
	}

	public void UpdatePlayerData(bool markMissingExpansion)
	{
		base.UpdatePlayerData();
		UpdateOnlineIndicator();
		SetRequestOutstandingTextEnabled(false);
		SetupExpansionImage(CyrevioBaseGameExpansionImage, ExpansionsEnum.CyrevioBaseGame, markMissingExpansion);
		SetupExpansionImage(CyrevioSeaFarerExpansionImage, ExpansionsEnum.CyrevioSeafarer, markMissingExpansion);
		SetupExpansionImage(CyrevioCitiesAndKnightsExpansionImage, ExpansionsEnum.CyrevioCitiesAndKnights, markMissingExpansion);
		SetupExpansionImage(RivalsBaseGameExpansionImage, ExpansionsEnum.RivalsBaseGame, markMissingExpansion);
		SetupExpansionImage(RivalsAgeOfDarknessExpansionImage, ExpansionsEnum.RivalsAgeOfDarkness, markMissingExpansion);
		SetupExpansionImage(RivalsAgeOfEnlightenmentExpansionImage, ExpansionsEnum.RivalsAgeOfEnlightenment, markMissingExpansion);
	}

	protected void SetRequestOutstandingTextEnabled(bool enabled)
	{
		if (requestOutstandingText != null)
		{
			requestOutstandingText.SetActive(enabled);
		}
	}

	/// <summary>
	/// With marking on and the expansion selected for the match, the icon gets a full-alpha owned
	/// or missing colour. For example, a selected expansion the player lacks turns red. Otherwise
	/// the existing RGB is kept and only alpha changes, 1 if owned and
	/// alphaForExpansionsNotAvailable (0.3 by default) if not.
	/// </summary>
	private void SetupExpansionImage(Image image, ExpansionsEnum expansion, bool markMissingExpansion = false)
	{
		if (!(image != null))
		{
			return;
		}
		// Because of the && short-circuit, the match info is read only when marking is requested.
		if (markMissingExpansion && CommonNetworking.Instance.MatchConnecting.GameInfo.SelectedExpansions.Contains(expansion))
		{
			// The base game expansion always counts as owned here, whatever HasExpansion reports.
			Color color = (((base.DataObject.HasExpansion(expansion) || expansion == ExpansionsEnum.CyrevioBaseGame) ? ownedExpansionColour : missingExpansionColour));
			color.a = 1f;
			image.color = color;
			return;
		}
		Color color2 = image.color;
		color2.a = (base.DataObject.HasExpansion(expansion) ? 1f : alphaForExpansionsNotAvailable);
		image.color = color2;
	}

	private void UpdateOnlineIndicator()
	{
		if (!(onlineIndicator != null))
		{
			return;
		}
		if (base.DataObject != null)
		{
			onlineIndicator.gameObject.SetActive(true);
			// In-game wins over online, and online wins over offline. ingameColour is inherited
			// from BasePlayerEntry.
			Color color = offlineColour;
			if (base.DataObject.IsInGame)
			{
				color = ingameColour;
			}
			else if (base.DataObject.IsOnline)
			{
				color = onlineColour;
			}
			onlineIndicator.color = color;
		}
		else
		{
			onlineIndicator.gameObject.SetActive(false);
		}
	}
}
