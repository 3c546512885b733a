/*
 * Color asset for the Rivals UI: it maps card attributes to colors, resolves highlight types to
 * colors through two lists, and holds infobox colors for each kind of card. A highlight lookup
 * goes from the type to a RivalsHighlightColor through highlightTypeMapping, then from that to a
 * Color through highlightColorMapping. It falls back to defaultHighlightColor when the type is
 * None or either step finds nothing.
 */
using System.Collections.Generic;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Rivals/ColorMapping")]
    public class RivalsResourceColorMapping : ScriptableObject
    {
        [SerializeField] Color defaultColor;
        [SerializeField] Color defaultHighlightColor;
        
		[Header("Rivals Card Infobox colors:")]
		public InfoBoxColors actionCardColors;
		public InfoBoxColors settlementCardColors;
		public InfoBoxColors regionCardColors;
		public InfoBoxColors cityCardColors;
		public InfoBoxColors eventCardColors;

        [SerializeField]
        private List<RivalsResourceColorMappingEntry> colorMapping = new List<RivalsResourceColorMappingEntry>();

        [SerializeField]
        private List<HighlightColorMapping> highlightColorMapping = new List<HighlightColorMapping>();

        [SerializeField]
        private List<HighlightTypeMapping> highlightTypeMapping = new List<HighlightTypeMapping>();

        public Color GetColorForAttribute(RivalsCardAttribute attribute)
        {
            // On mobile every attribute maps to white, whatever the list holds.
            if (GameRoot.IsMobile())
            {
                return Color.white;
            }

            // Linear scan where the first entry for an attribute wins; unmatched attributes get
            // defaultColor.
            foreach (var entry in colorMapping)
            {
                if (entry.attribute.Equals(attribute))
                {
                    return entry.color;
                }
            }

            return defaultColor;
        }

        public Color GetColorFromHighlightType(RivalsHighlightType type)
        {
            if (type == RivalsHighlightType.None)
            {
                return defaultHighlightColor;
            }

            // Example: if type A maps to highlight color Red and Red maps to a Color, that Color
            // is returned. If Red has no color entry, later type entries for A are still tried
            // before the default.
            foreach (var highlightTypeEntry in highlightTypeMapping)
            {
                if (highlightTypeEntry.type == type)
                {
                    foreach (var highlightColorEntry in highlightColorMapping)
                    {
                        if (highlightColorEntry.highlightColor == highlightTypeEntry.highlightColor)
                        {
                            return highlightColorEntry.color;
                        }
                    }
                }
            }

            return defaultHighlightColor;
        }

        public Color GetDefaultColor()
        {
            return defaultColor;
        }

        public Color GetDefaultHighlightColor()
        {
            return defaultHighlightColor;
        }
    }

    [System.Serializable]
    public class RivalsResourceColorMappingEntry
    {
        public RivalsCardAttribute attribute;
        public Color color;
    }

    [System.Serializable]
    public class HighlightTypeMapping
    {
        public RivalsHighlightType type;
        public RivalsHighlightColor highlightColor;
    }

    [System.Serializable]
    public class HighlightColorMapping
    {
        public RivalsHighlightColor highlightColor;
        public Color color;
    }

	[System.Serializable]
	public class InfoBoxColors
	{
		/// <summary>
		/// Every infobox color starts as white until it is set in the asset.
		/// </summary>
		public Color infoBoxBackgroundColor = Color.white;
		public Color tabBackgroundColor = Color.white;
		public Color borderColor = Color.white;
    }
}
