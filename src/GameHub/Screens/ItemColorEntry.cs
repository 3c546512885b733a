/*
 * Represents one color swatch: Setup sets the toggle, swatch color, lock icon and tooltip from an
 * ItemColor, and switching the toggle on raises OnColorSelected.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;
using Common.AvatarSetup;
using Common.Net;
using Common.Unity.UI.ToolTips;

namespace GameHub.Screens
{
    public class ItemColorEntry : MonoBehaviour
    {
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Toggle toggle;
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Image colorImage;
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Image lockedIcon;
        [SerializeField]
        private ToolTipComponent tooltip;

        public event System.Action<ItemColorEntry> OnColorSelected;
        public ItemColor Color { get; private set; }

        private void Awake()
        {
            toggle.onValueChanged.AddListener(OnSelect);
        }

        private void OnSelect(bool toggled)
        {
            // Only switching on reports a selection; switching off is ignored.
            if (toggled && OnColorSelected != null)
            {
                OnColorSelected(this);
            }       
        }

        public void Setup(PlayerDetails details, Categories cat, ItemColor c, Item selectedItem)
        {
            Color = c;

            // By default the swatch is selected when it matches the selected item's color; Skin
            // and Eye compare against the player's avatar data instead.
            bool selected = selectedItem != null && selectedItem.ColorId == c.Id;

            if (cat == Categories.Skin)
            {
                selected = details.AvatarData.SkinColorId == c.Id;
            }
            else if (cat == Categories.Eye)
            {
                selected = details.AvatarData.EyeColorId == c.Id;
            }

            SetToggleIsOn(selected);

            colorImage.color = Color.GetColor();

            bool locked = Color.IsLocked;
            lockedIcon.gameObject.SetActive(locked);

            string tooltipText = Color.Name;
			// Locked colors always show name and reason; unlocked colors on mobile get an empty
			// tooltip.
			if (locked)
            {
				tooltipText += "\n\n" + Color.LockedReason;
            }
            else if (GameRoot.IsMobile())
            {
				tooltipText = string.Empty;
            }

            tooltip.Text = tooltipText;
        }

        public void SetToggleIsOn(bool isOn)
        {
            // The listener is removed around the change so selection set in code never raises
            // OnColorSelected.
            toggle.onValueChanged.RemoveListener(OnSelect);
            toggle.SetToggleIsOn(isOn, true);
            toggle.onValueChanged.AddListener(OnSelect);
        }
    }
}
