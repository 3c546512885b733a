namespace Cyrevio.Unity.UI.Hud
{
    /// <summary>
    /// The image a player button of the player select screen shows; only a confirmed player can be selected.
    /// </summary>
    public enum PlayerSelectButtonState
    {
        ButtonState_Confirm,
        ButtonState_Denied,
        /// <summary>
        /// Same value as ButtonState_Denied, so a switch cannot list both as separate cases.
        /// </summary>
        ButtonState_Decline = ButtonState_Denied,
        ButtonState_Pending,
    }
}
