/*
 * References ContextMenuScreen reads: the back listener, the entry template, the panel it
 * positions and the canvas giving the scale factor.
 */
using UnityEngine;

namespace Common.Screens
{
    public class ContextMenuReferences : MonoBehaviour
    {
        public AnyClickListener backButton;
        public ContextMenuEntry entryPrefab;
        public RectTransform panelToMove;
        public Canvas canvas;
    }
}
