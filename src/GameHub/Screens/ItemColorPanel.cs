/*
 * Manages color swatches cloned from a hidden template and forwards their selections through
 * OnColorSelected. Setup reuses the existing swatches when they already hold exactly the requested
 * colors and only moves the selection; otherwise Clear destroys them and one entry is built per
 * color. Show and Hide drive the panel animation.
 */
using System.Collections.Generic;
using GameHub.Misc.ScreenAnimation;
using UnityEngine;
using Common.AvatarSetup;
using Common.Net;

namespace GameHub.Screens
{
    public class ItemColorPanel : MonoBehaviour
    {
        [SerializeField]
        private ItemColorEntry colorEntryTemplate;
        [SerializeField]
        private ScreenElementsAnimationController animationController;

        public event System.Action<ItemColorEntry> OnColorSelected;

        private List<ItemColorEntry> colorEntries = new List<ItemColorEntry>();
        private bool sendClickEvent = true;

        private void Awake()
        {
            colorEntryTemplate.gameObject.SetActive(false);
        }

        public void Show(Item item)
        {
            // Skipped while the panel is already showing.
            if (!animationController.IsShowing)
            {
                animationController.Show(null, false);
            }
        }

        public void Hide()
        {
            animationController.Hide(null);
        }

        public void Setup(PlayerDetails details, Categories cat, List<ItemColor> colors, Item selected)
        {
            // On reuse only toggles change: all are switched off, then the entry for the selected
            // color is switched on. Entries keep the text and lock state from their earlier Setup,
            // and with no selected item all stay off.
            if (CheckAlreadyShowingColor(colors))
            {
                foreach(var colorEntry in colorEntries)
                {
                    EnableToggle(colorEntry, false);
                }

                if (selected != null)
                {
                    var colorEntry = colorEntries.Find(c => c.Color.Id == selected.ColorId);

					if( colorEntry == null)
                    {
                        // Falls back to matching the item's DefaultHexColor against color ids; if
                        // neither matches, EnableToggle receives null and does nothing.
                        colorEntry = colorEntries.Find(c => c.Color.Id == selected.DefaultHexColor);
                    }

                    EnableToggle(colorEntry, true);
                }
            }
            else
            {
                Clear();

                foreach (var c in colors)
                {
                    var item = GameObject.Instantiate(colorEntryTemplate);
                    item.gameObject.SetActive(true);
                    // Clones sit next to the template under its parent, with scale reset to one.
                    item.transform.SetParent(colorEntryTemplate.transform.parent);
                    item.transform.localScale = Vector3.one;
                    item.Setup(details, cat, c, selected);
                    item.OnColorSelected += ColorSelected;
                    colorEntries.Add(item);
                }
            }
        }

        private void EnableToggle(ItemColorEntry c, bool enableEntry)
        {
            if (c != null)
            {
                // sendClickEvent stops ColorSelected from forwarding while the toggle is set in
                // code.
                sendClickEvent = false;
                c.SetToggleIsOn(enableEntry);
                sendClickEvent = true;
            }
        }

        /// <summary>
        /// True only when every requested id already has an entry and the counts agree; e.g.
        /// entries A, B, C with requested A, B pass the lookup but fail the count, so the panel is
        /// rebuilt.
        /// </summary>
        private bool CheckAlreadyShowingColor(List<ItemColor> colors)
        {
            foreach (var colorItem in colors)
            {
                var c = colorItem;
                ItemColorEntry col = colorEntries.Find(c1 => c1.Color.Id == c.Id);
                if (col == null)
                {
                    return false;
                }
            }

            return colors.Count == colorEntries.Count;
        }

        private void ColorSelected(ItemColorEntry itemColor)
        {
            if (sendClickEvent && OnColorSelected != null)
            {
                OnColorSelected(itemColor);
            }
        }

        public void Clear()
        {
            foreach (var c in colorEntries)
            {
                // Unsubscribed before destroying so removed entries no longer call ColorSelected.
                c.OnColorSelected -= ColorSelected;
                Destroy(c.gameObject);
            }

            colorEntries.Clear();
        }
    }
}
