namespace GameHub.Misc.ScreenAnimation
{
    /// <summary>The animations that ScreenElementsAnimationSettings holds settings for.</summary>
    public enum AnimationType
    {
        /// <summary>
        /// The default value, so the controller's animationIn is PANEL_IN unless it is set.
        /// </summary>
        PANEL_IN,
        PANEL_OUT
    }
}
