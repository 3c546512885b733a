namespace GameHub.Misc.ScreenAnimation
{
    /// <summary>Where a ScreenElementsAnimation stands: hidden, shown, or tweening to one of them.</summary>
    public enum ElementState
    {
        /// <summary>
        /// Set on every OnEnable. When showing, the controller treats TWEENING_TO_HIDDEN like
        /// HIDDEN.
        /// </summary>
        HIDDEN,
        TWEENING_TO_SHOWING,
        SHOWING,
        TWEENING_TO_HIDDEN
    }
}
