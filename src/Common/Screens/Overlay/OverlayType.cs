namespace Common.Screens.Overlay
{
    /// <summary>The kind of overlay an OverlaySetup asks for: OverlayGenerator picks the screen by it.</summary>
    public enum OverlayType
    {
        /// <summary>
        /// NONE marks a layer with nothing shown. ShowOverlay opens no screen for it.
        /// </summary>
        NONE,
        INGAME_BLOCKING,
        INGAME_NONBLOCKING,
        INGAME_TICKER,
        INGAME_ERROR,
        INGAME_DISCONNECT,
        INGAME_SCROLLABLE,
        MAINMENU,
        MAINMENU_ERROR,
        MAINMENU_SCROLLABLE,
        RIVALS_BLOCKING,
        METATUTORIAL,
    }

    /// <summary>The layers on which OverlayGenerator queues overlays, one shown at a time on each.</summary>
    public enum OverlayLayer
    {
        /// <summary>
        /// Awake creates queues for every value here, so a new layer needs no other registration.
        /// </summary>
        WINDOW,
    }
}
