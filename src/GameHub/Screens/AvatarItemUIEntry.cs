/*
 * Shows one avatar item in a selection grid and reports toggle changes through OnItemSelected.
 * Setup stores the category and lets UpdateEntry set the item, tooltips, status icons and toggle,
 * then shows the sprite at once or requests it from ItemSpriteLoader and waits for
 * ItemUpdatedEvent. The sendEvent flag is cleared around every toggle change made in code so those
 * changes never reach listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.XUI;
using Common.AvatarSetup;
using Common.Unity;
using Common.Unity.UI.ToolTips;

namespace GameHub.Screens
{
    public class AvatarItemUIEntry : MonoBehaviour
    {
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Image itemImage;
        [SerializeField]
        private global::UnityGameBase.Core.XUI.Toggle toggle;
        [SerializeField]
        private GameObject lockedIcon;
        [SerializeField]
        private GameObject notPurchasedIcon;
        [SerializeField]
        private GameObject equippedIcon;
        [SerializeField]
        private ToolTipComponent tooltipComp;
        [SerializeField]
        private ToolTipComponent tooltipCompLocked;
        [SerializeField]
        private Common.Unity.UI.FadeCanvasGroup fadeCanvasGroup;

        /// <summary>
        /// Receives the entry and its new toggle state; not raised when an entry outside Beard, Eye
        /// and Hair is switched off.
        /// </summary>
        public event System.Action<AvatarItemUIEntry, bool> OnItemSelected;
        public Item Item { get; private set; }
        private Categories category;
        private bool sendEvent = true;

        public bool IsToggled
        {
            get { return toggle.isOn; }
        }

        private void Awake()
        {
            toggle.onValueChanged.AddListener(OnItemToggled);
        }

        private void OnDestroy()
        {
            if (Item != null)
            {
                Item.ItemUpdatedEvent -= ShowSprite;
            }
        }

        private void OnItemToggled(bool toggled)
        {
            if (sendEvent)
            {
                // Only Beard, Eye and Hair entries can be switched off by the user; any other
                // category is forced back on, with sendEvent cleared so the forced change does not
                // come back here and raise the event.
                if (category != Categories.Beard && category != Categories.Eye && category != Categories.Hair && !toggled)
                {
                    sendEvent = false;
                    toggle.SetToggleIsOn(true, true);
                    sendEvent = true;
                }
                else if (OnItemSelected != null)
                {
                    OnItemSelected(this, toggled);
                }
            }
        }

        public void Setup(Item item, Categories cat, Item selectedItem)
        {
            category = cat;

            // Runs first so the Item property is set, which ShowSprite requires.
            UpdateEntry(item, selectedItem);

            if (item.Sprite != null)
            {
                ShowSprite();
            }
            else
            {
                // ShowSprite unsubscribes itself once it runs, and OnDestroy unsubscribes if the
                // entry is destroyed first.
                Item.ItemUpdatedEvent += ShowSprite;
                ItemSpriteLoader.Instance.LoadSpriteForItem(item);
            }
        }

        public void UpdateEntry(Item item, Item selectedItem)
        {
            if (item == null)
            {
                return;
            }

            Item = item;

            if (tooltipComp != null)
            {
                // tooltipComp is optional; when present it lists name and description, with the
                // locked reason after a blank line.
                tooltipComp.Text = item.Name + "\n" + item.Description;

                if (item.IsLocked)
                {
                    tooltipComp.Text += "\n\n" + item.LockedReason;
                }
            }

            // Cleared for unlocked items so an entry updated again does not keep an old reason.
            tooltipCompLocked.Text = item.IsLocked ? item.LockedReason : string.Empty;

            lockedIcon.SetActive(item.IsLocked);
            equippedIcon.SetActive(item.IsEquippedByLocalPlayer());

            sendEvent = false;
            // On only when selectedItem has the same Id; a null selectedItem turns it off.
            toggle.SetToggleIsOn(selectedItem != null && selectedItem.Id == item.Id, true);
            sendEvent = true;
            notPurchasedIcon.SetActive(!item.IsOwnedByLocalPlayer());
        }

        private void ShowSprite()
        {
            if (gameObject != null && itemImage != null && Item != null)
            {
                Item.ItemUpdatedEvent -= ShowSprite;
                itemImage.sprite = Item.Sprite;
                // The image fades in only after the sprite has been assigned.
                fadeCanvasGroup.ShowCanvas(
                    show: true
                );
            }
        }
    }
}
