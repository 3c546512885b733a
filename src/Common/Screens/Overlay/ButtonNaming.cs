namespace Common.Screens.Overlay
{
    /// <summary>The texts an overlay's confirm and cancel buttons show; YES_NO unless the setup names others.</summary>
    public enum ButtonNaming
    {
        /// <summary>
        /// Value zero, so a setup that never sets its naming gets this one.
        /// </summary>
        YES_NO,
        OK_CANCEL,
        PLAY_EXIT,
        CONTINUE_DEACTIVATE,
        CONTINUE_RESTART,
        SHOP_CANCEL_TICKET,
    }
}
