/*
 * Builds a context menu at the mouse position. Setup clears the old entries, then clones the
 * hidden template once per VO under the template's parent. It then moves the panel to the mouse,
 * with a pivot chosen so the panel stays on screen. Every entry click and the back listener call
 * the single callback passed to Setup. Show must run before Setup, because it loads refs and hides
 * the template. Hide unhooks the back listener and destroys the clones.
 */
using System;
using System.Collections.Generic;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.XUI;
using UCanvas = UnityEngine.Canvas;

namespace Common.Screens
{
    public class ContextMenuScreen : BaseScreen
    {
        private ContextMenuReferences refs;
        private Action onAnyClick;
        /// <summary>
        /// Clones owned by this screen; ClearList destroys them and empties the list.
        /// </summary>
        private List<ContextMenuEntry> currentEntries = new List<ContextMenuEntry>();

        public void Setup(List<ContextMenuEntryVO> entries, Action onClick)
        {
            onAnyClick = onClick;

            ClearList();

            foreach (var entryVO in entries)
            {
                var entry = Instantiate(refs.entryPrefab);
                entry.transform.SetParent(refs.entryPrefab.transform.parent);
                entry.transform.localScale = Vector3.one;
                // Each clone is activated explicitly because the template it was copied from is
                // inactive.
                entry.gameObject.SetActive(true);
                entry.Setup(entryVO, OnAnythingClicked);
                currentEntries.Add(entry);
            }

            // Forces a canvas update so the layout reflects the new entries before the panel size
            // is read.
            UCanvas.ForceUpdateCanvases();
            var cvs = refs.canvas;

            //Alter the panels pivot so it is in bounds of the screen
            Vector3 point = Input.mousePosition;
            // sizeDelta is in canvas units; multiplying by scaleFactor gives pixels, the same unit
            // as Input.mousePosition.
            Vector2 worldSize = new Vector2(refs.panelToMove.sizeDelta.x * cvs.scaleFactor,
                refs.panelToMove.sizeDelta.y * cvs.scaleFactor);
            float xOffset = 0;
            float yOffset = 1;
            // Example: a screen 1080 high, a panel 800 px high and the mouse at y 600 give 600/800
            // = 0.75. That puts 600 px of the panel below the mouse and 200 above, so it spans 0
            // to 800.
            if (point.y >= (Screen.height / 2))
            {
                //If the mouse is in the upper half of the screen, measure the gap from the top
                yOffset = Mathf.Clamp01(point.y / worldSize.y);
            }
            else
            {
                //If the mouse is in the lower half of the screen, measure the gap from the bottom
                yOffset = 1 - Mathf.Clamp01(Mathf.Abs(point.y - Screen.height) / worldSize.y);
            }

            // Example: a width of 1920, a panel 300 px wide and the mouse at x 1800 give a free
            // space of 120/300 = 0.4, so xOffset is 0.6 and the panel spans 1620 to 1920. With the
            // mouse at x 500 the value clamps to 1, giving xOffset 0 and a panel extending right.
            xOffset = 1 - Mathf.Clamp01((Screen.width - point.x) / worldSize.x);


            Utilities.SetPivot(refs.panelToMove, new Vector2(xOffset, yOffset));

            // The pivot is set first so that the chosen pivot point is what lands on the mouse
            // position.
            refs.panelToMove.position = point;
        }

        private void ClearList()
        {
            foreach (var entry in currentEntries)
            {
                entry.DestroyEntry();
            }

            currentEntries.Clear();
        }

        public override void Show(Action onDone = null)
        {
            base.Show(onDone);
            refs = screenInstance.GetComponentInChildren<ContextMenuReferences>();
            // The template is hidden so that only the clones appear in the menu.
            refs.entryPrefab.gameObject.SetActive(false);
            refs.backButton.OnClick += OnAnythingClicked;
        }

        public override void Hide(Action onDone = null)
        {
            base.Hide(onDone);
            refs.backButton.OnClick -= OnAnythingClicked;
            // Destroys the clones after the base hide so that the next Setup starts empty.
            ClearList();
        }

        private void OnAnythingClicked()
        {
            if (onAnyClick != null)
            {
                onAnyClick.Invoke();
            }
        }
    }
}
