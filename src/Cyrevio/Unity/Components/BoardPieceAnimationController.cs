using System;
using UnityEngine;

namespace Cyrevio.Unity.Components
{
    /// <summary>
    /// Animates a board piece: it grows in when it is built, is lifted while selected in the build menu,
    /// and shrinks away before it is removed.
    /// </summary>
    public class BoardPieceAnimationController : GamePieceAnimationController
    {
        public void AnimateSpawning(Action onDone)
        {
            // The scale is set to zero first so the piece always grows from nothing to
            // originalScale.
            transform.localScale = Vector3.zero;
            ScaleTo(originalScale, onDone);
        }

        public void AnimateDestroy(Action onDone)
        {
            ScaleTo(Vector3.zero, onDone);
        }

        public void AnimateSelected()
        {
            // The selected size is originalScale multiplied by highlightScale. Deselecting returns
            // to originalScale.
            ScaleTo(originalScale * highlightScale, null);
        }

        public void AnimateDeselected()
        {
            ScaleTo(originalScale, null);
        }
    }
}
