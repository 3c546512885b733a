/*
 * Renders a card's info box. InfoBoxConfiguration hides the whole content object when the card
 * category has no info box or the caller turns the box off. Otherwise it fills, in order, the
 * headline, the content text key, the tab labels, the skill sprites, the static attribute icon
 * rows and the colors. The visibility rule, tab keys and icon rows come from RivalsCardUI's static
 * helpers, while colors and skill sprites come from the RivalsColorHelper and RivalsCardTextures
 * singletons. RivalsCardUI uses this same type for both its regular and its played info box.
 */
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityGameBase.Core.Globalization;

namespace Rivals.Unity
{
    public class RivalsCardUIInfoBox : MonoBehaviour
    {
        [SerializeField]
        private GameObject infoBoxContentObject;
        [SerializeField]
        private UnityGameBase.Core.XUI.Image infoBoxImageLeft;
        [SerializeField]
        private UnityGameBase.Core.XUI.Image infoBoxImageRight;
        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent infoBoxTextHeadline;
        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent infoBoxTextContent;
        /// <summary>
        /// Parents toggled per tab when a tab has no localization key. Only the Tab1 parent is
        /// null-checked before use.
        /// </summary>
        [SerializeField]
        private GameObject infoBoxTab1Parent;
        [SerializeField]
        private GameObject infoBoxTab2Parent;
        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent infoBoxTextTab1;
        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent infoBoxTextTab2;
        /// <summary>
        /// Gets the same key as the Tab2 text, so both texts always carry the same label.
        /// </summary>
        [SerializeField]
        private UnityGameBase.Core.XUI.LocalizedTextComponent infoBoxTextTab2Spacing;
        [SerializeField]
        private List<UnityGameBase.Core.XUI.Image> infoBoxBackgroundElements = new List<UnityGameBase.Core.XUI.Image>();
        [SerializeField]
        private List<UnityGameBase.Core.XUI.Image> infoBoxTabBackgroundElements = new List<UnityGameBase.Core.XUI.Image>();
        [SerializeField]
        private List<UnityGameBase.Core.XUI.Image> infoBoxBorderElements = new List<UnityGameBase.Core.XUI.Image>();
        /// <summary>
        /// One row per static attribute with a positive value. Rows are taken in order, and any
        /// attributes beyond the last row are not drawn.
        /// </summary>
        [SerializeField]
        private List<Common.Unity.UI.ListOfImage> infoBoxStaticAttributePointsImages = new List<Common.Unity.UI.ListOfImage>();

        // ----------------------------------------------------------------
        public void InfoBoxConfiguration(RivalsGameCardDefinition cardDef, bool displayBox)
        {
            if (cardDef == null)
            {
                return;
            }

            // The box is hidden both for categories without an info box and when the caller
            // disables it, as RivalsCardUI does when the other box is the one to show.
            if (!RivalsCardUI.IsCardInfoBoxDisplayed(cardDef) || !displayBox)
            {
                infoBoxContentObject.SetActive(false);
                return;
            }

            infoBoxContentObject.SetActive(true);

            // Head info and content
            if (infoBoxTextHeadline != null)
            {
                StringBuilder b = new StringBuilder();
                // The headline is set as ready-made text from the localized string, with " (1x)"
                // added for unique cards, for example "Name (1x)". The content below is set
                // through its key instead.
                b.Append((string)new LString(cardDef.DescriptionHeadlineLoca));
                if (cardDef.Unique)
                {
                    b.Append(" (1x)");
                }
                infoBoxTextHeadline.text = b.ToString();
            }

            if (infoBoxTextContent != null)
            {
                infoBoxTextContent.Key = cardDef.DescriptionContentLoca;
            }

            // Tabs and skill sprites are set before the attribute rows, and colors are applied
            // last, once all elements have their state.
            this.SetupInfoBoxTabs(cardDef);
            this.SetupInfoBoxSkillSprites(cardDef);

            // Static attributes (bottom points)
            foreach (Common.Unity.UI.ListOfImage imageList in infoBoxStaticAttributePointsImages)
            {
                RivalsCardUI.SetupAmountOfImagesInList(0, null, imageList.list);
            }

            int i = 0;
            foreach (KeyValuePair<RivalsCardAttribute, int> attributeElement in cardDef.StaticAttributes)
            {
                RivalsCardAttribute attrType = attributeElement.Key;
                int cost = attributeElement.Value;

                // Zero or negative values are skipped without using a row.
                if (cost <= 0)
                {
                    continue;
                }

                // When there are more attributes than rows, an error is logged and the rest are
                // dropped.
                if (i >= infoBoxStaticAttributePointsImages.Count)
                {
                    UnityEngine.Debug.LogError("Not able to display all static attributes on card!");
                    break;
                }

                Sprite attrSprite = MonoBehaviourSingleton<Common.Unity.ResourceToIconMapping>.Instance.GetIconForRivalsAttributeIndex(attrType);
                RivalsCardUI.SetupAmountOfImagesInList(cost, attrSprite, infoBoxStaticAttributePointsImages[i].list);
                i++;
            }

            SetupInfoBoxColors(cardDef);
        }

        // ----------------------------------------------------------------
        private void SetupInfoBoxColors(RivalsGameCardDefinition cardDef)
        {
            // A single color lookup per definition feeds the three element groups: backgrounds,
            // tab backgrounds and borders.
            InfoBoxColors colors = RivalsColorHelper.Instance.GetInfoBoxColors(cardDef);
            // Info boxes backgrounds
            foreach (UnityGameBase.Core.XUI.Image image in infoBoxBackgroundElements)
            {
                image.color = colors.infoBoxBackgroundColor;
            }

            // Tab parents
            foreach (UnityGameBase.Core.XUI.Image image in infoBoxTabBackgroundElements)
            {
                image.color = colors.tabBackgroundColor;
            }

            // Info boxes borders
            foreach (UnityGameBase.Core.XUI.Image image in infoBoxBorderElements)
            {
                image.color = colors.borderColor;
            }
        }

        // ----------------------------------------------------------------
        private void SetupInfoBoxSkillSprites(RivalsGameCardDefinition cardDef)
        {
            // Cards without skills hide both side images, and the sprite lookups are skipped.
            if (!cardDef.HasSkills())
            {
                infoBoxImageLeft.gameObject.SetActive(false);
                infoBoxImageRight.gameObject.SetActive(false);
                return;
            }

            Sprite leftSprite = RivalsCardTextures.Instance.GetSpecialSkillSpriteForCard(cardDef, RivalsCardTextures.SpriteDirection.Left);
            Sprite rightSprite = RivalsCardTextures.Instance.GetSpecialSkillSpriteForCard(cardDef, RivalsCardTextures.SpriteDirection.Right);

            // A null sprite hides the whole object. The invisible block sprite keeps the object
            // active but switches off only the Image component, so nothing is drawn on that side.
            if (leftSprite == null)
            {
                infoBoxImageLeft.gameObject.SetActive(false);
            }
            else
            {
                infoBoxImageLeft.gameObject.SetActive(true);
                if (leftSprite == RivalsCardTextures.Instance.invisibleBlockSprite)
                {
                    infoBoxImageLeft.enabled = false;
                }
                else
                {
                    infoBoxImageLeft.enabled = true;
                    infoBoxImageLeft.sprite = leftSprite;
                }
            }

            if (rightSprite == null)
            {
                infoBoxImageRight.gameObject.SetActive(false);
            }
            else
            {
                infoBoxImageRight.gameObject.SetActive(true);
                if (rightSprite == RivalsCardTextures.Instance.invisibleBlockSprite)
                {
                    infoBoxImageRight.enabled = false;
                }
                else
                {
                    infoBoxImageRight.enabled = true;
                    infoBoxImageRight.sprite = rightSprite;
                }
            }
        }

        // ----------------------------------------------------------------
        private void SetupInfoBoxTabs(RivalsGameCardDefinition cardDef)
        {
            if (infoBoxTab1Parent == null)
            {
                return;
            }

            // GetInfoBoxLocaKey returns an empty string for categories and placing types without a
            // label, which hides the matching tab below.
            string loca1 = RivalsCardUI.GetInfoBoxLocaKey(cardDef, RivalsCardUI.InfoBoxTabs.Tab1);
            string loca2 = RivalsCardUI.GetInfoBoxLocaKey(cardDef, RivalsCardUI.InfoBoxTabs.Tab2);

            if (loca1.Length <= 0)
            {
                infoBoxTab1Parent.gameObject.SetActive(false);
            }
            else
            {
                infoBoxTab1Parent.gameObject.SetActive(true);
                infoBoxTextTab1.Key = loca1;
            }

            if (loca2.Length <= 0)
            {
                infoBoxTab2Parent.gameObject.SetActive(false);
            }
            else
            {
                infoBoxTab2Parent.gameObject.SetActive(true);
                infoBoxTextTab2.Key = loca2;
                infoBoxTextTab2Spacing.Key = loca2;
            }
        }
    }
}
