using System;
using Common.Screens.Overlay;

namespace Common.Screens
{
    /// <summary>A screen that OverlayGenerator shows for an OverlaySetup and whose buttons it can press.</summary>
    public interface IOverlayScreen
    {
        void SetupOverlay(OverlaySetup setup);

        void Show(Action onDone = null);

        /// <summary>
        /// Returns true if the press was handled; OverlayGenerator stops at the first layer that
        /// returns true.
        /// </summary>
        bool InvokeConfirmButtonAction();

        bool InvokeCancelButtonAction();
    }
}
