/*
 * Maps game enums to display colors with no stored state except BUILDING_COLOR. Three methods turn
 * a player GameColor into a Unity Color: one for HUD buttons, one for other HUD elements and one
 * for game pieces. Three AsGamelogResourceColor overloads turn a resource type or card attribute
 * into a "#RRGGBB" string. Each method is a single switch. Any value not listed falls back to cyan
 * for Colors or "#000000" for strings.
 */
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using UnityEngine;
using Rivals.GameLogic.Model;

namespace Cyrevio.Unity.UI
{
	public static class CyrevioGameColor
	{
		/// <summary>
		/// Hex string in the same "#RRGGBB" form as the resource colors below; it is static and not
		/// readonly, so any code can reassign it.
		/// </summary>
		public static string BUILDING_COLOR = "#EFE4B0";
	    /// <summary>
	    /// Color for buttons, for example 
	    /// </summary>
	    public static Color AsHudButtonColor(GameColor gameColor)
	    {
	        // Components are written as 0–255 values divided by 255 because Unity's Color takes
	        // floats from 0 to 1; for example, 123/255 ≈ 0.482. The three-argument constructor
	        // leaves alpha at 1.
	        switch (gameColor)
	        {
	            case GameColor.Red:
	                return new Color(123.0f / 255, 27.0f / 255, 27.0f / 255);
	            case GameColor.Blue:
	                return new Color(30.0f / 255, 90.0f / 255, 170.0f / 255);
	            case GameColor.Orange:
	                return new Color(238.0f / 255, 157.0f / 255, 38.0f / 255);
	            case GameColor.CremeWhite:
	                return new Color(160.0f / 255, 160.0f / 255, 160.0f / 255);
				case GameColor.Brown:
					return new Color(149.0f / 255, 50f / 255, 146f / 255);
				case GameColor.Green:
					// The green channel is already given as a 0–1 float, not as a fraction of 255.
					return new Color(84f/255, 0.78651685f, 95f/255);
	            case GameColor.Black:
	                return new Color(0f / 255, 0f / 255, 0f / 255);
	            case GameColor.White:
	                return new Color(255f / 255, 255f / 255, 255f / 255);
	            default:
	                break;
	        }

	        // Reached for any GameColor without a case, including integers cast to the enum
	        // outside its defined values.
	        return Color.cyan;
	    }

	    /// <summary>
	    /// Matches AsHudButtonColor for Blue, Orange, CremeWhite, Black and White; only Red, Brown
	    /// and Green differ.
	    /// </summary>
	    public static Color AsHudColor(GameColor gameColor)
	    {
	        switch (gameColor)
	        {
	            case GameColor.Red:
	                return new Color(200.0f / 255, 0.0f / 255, 0.0f / 255);
	            case GameColor.Blue:
	                return new Color(30.0f / 255, 90.0f / 255, 170.0f / 255);
	            case GameColor.Orange:
	                return new Color(238.0f / 255, 157.0f / 255, 38.0f / 255);
	            case GameColor.CremeWhite:
	                return new Color(160.0f / 255, 160.0f / 255, 160.0f / 255);
				case GameColor.Brown:
					return new Color(185.0f / 255, 15f / 255, 180f / 255);
				case GameColor.Green:
					return new Color(65.0f/255, 170.0f / 255, 30.0f / 255);
	            case GameColor.Black:
	                return new Color(0f / 255, 0f / 255, 0f / 255);
	            case GameColor.White:
	                return new Color(255f / 255, 255f / 255, 255f / 255);
	            default:
	                break;
	        }

	        return Color.cyan;
	    }



		/// <summary>
		/// Same as AsHudColor for Orange, CremeWhite, Brown, Black and White; Red, Blue and Green
		/// use their own values.
		/// </summary>
		public static Color AsGamePieceColor(GameColor gameColor)
		{
			switch (gameColor)
			{
				case GameColor.Red:
					return new Color(186f / 255, 37f / 255, 37f / 255);
				case GameColor.Blue:
					return new Color(56f / 255, 136f / 255, 166f / 255);
				case GameColor.Orange:
					return new Color(238.0f / 255, 157.0f / 255, 38.0f / 255);
				case GameColor.CremeWhite:
					return new Color(160.0f / 255, 160.0f / 255, 160.0f / 255);
				case GameColor.Brown:
					return new Color(185f / 255, 15f / 255, 180f / 255);
				case GameColor.Green:
					return new Color(78f/255, 182f/255, 54f / 255);
				case GameColor.Black:
					return new Color(0f / 255, 0f / 255, 0f / 255);
				case GameColor.White:
					return new Color(255f / 255, 255f / 255, 255f / 255);
				default:
					break;
			}

			return Color.cyan;
		}

	    /// <summary>
	    /// The Rivals overload returns the same strings for the five resources that share these
	    /// names. The CaK overload reuses three of them: Cloth uses Wool's, Coin uses Ore's and
	    /// Paper uses Lumber's.
	    /// </summary>
	    public static string AsGamelogResourceColor(BaseResourceType resource)
	    {
		    switch (resource)
		    {
			    case BaseResourceType.Lumber:
				    return "#4B6339";
			    case BaseResourceType.Brick:
				    return "#E87426";
			    case BaseResourceType.Wool:
				    return "#89A839";
			    case BaseResourceType.Grain:
				    return "#E3BA4B";
			    case BaseResourceType.Ore:
				    return "#747569";
		    }

		    // The switch has no default, so every unlisted resource ends here.
		    return "#000000";
	    }

		public static string AsGamelogResourceColor(CakResourceType resource)
		{
			switch (resource)
			{
				case CakResourceType.Cloth:
					return "#89A839";
				case CakResourceType.Coin:
					return "#747569";
				case CakResourceType.Paper:
					return "#4B6339";
			}

			return "#000000";
		}

		public static string AsGamelogResourceColor(RivalsCardAttribute attribute)
		{
			switch (attribute)
			{
				case RivalsCardAttribute.Lumber:
					return "#4B6339";
				case RivalsCardAttribute.Brick:
					return "#E87426";
				case RivalsCardAttribute.Wool:
					return "#89A839";
				case RivalsCardAttribute.Grain:
					return "#E3BA4B";
				case RivalsCardAttribute.Ore:
					return "#747569";
				case RivalsCardAttribute.Gold:
					return "#FFDEAD";
			}

			return "#000000";
		}
	}
}
