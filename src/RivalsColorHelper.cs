/*
 * A Unity component that publishes itself as a static Instance and picks the info box colours for
 * a card definition from a serialized colour mapping.
 */
using UnityEngine;
using UnityEngine.UI;
using Rivals.GameLogic.Model;
using Rivals.Unity;

public class RivalsColorHelper : MonoBehaviour {

	public static RivalsColorHelper Instance { get; private set; }
	[SerializeField] private RivalsResourceColorMapping rivalsColorMapping = null;

	public RivalsResourceColorMapping RivalsColorMapping{get{return this.rivalsColorMapping;}}

	void Awake()
	{
		// Each Awake overwrites Instance, so the last component to wake wins, and it stays null
		// until one has run.
		Instance = this;
	}

	/// <summary>
	/// Precedence runs action card, then Event category, then city placements, then region
	/// placement; anything else keeps the settlement colours.
	/// </summary>
	public InfoBoxColors GetInfoBoxColors(RivalsGameCardDefinition cardDef)
	{
		InfoBoxColors resultBoxColors = this.rivalsColorMapping.settlementCardColors;
		if(cardDef.IsActionCard() == true)
		{
			resultBoxColors = this.rivalsColorMapping.actionCardColors;
		}
		else if(cardDef.Category == RivalsCardCategory.Event)
		{
			resultBoxColors = this.rivalsColorMapping.eventCardColors;
		}
		else if(cardDef.PlacingType == RivalsCardLocations.ExpansionCity || cardDef.PlacingType == RivalsCardLocations.OnTopOfParishHallWithCity)
		{
			resultBoxColors = this.rivalsColorMapping.cityCardColors;
		}
		else if(cardDef.PlacingType == RivalsCardLocations.ExpansionRegion)
		{
			resultBoxColors = this.rivalsColorMapping.regionCardColors;
		}
		return resultBoxColors;
	}
}
