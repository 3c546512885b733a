using System;

namespace Common.Screens.SocialLog
{
    /// <summary>The screen holding the social log panels: tells which panel is open and draws notice to new messages.</summary>
    public interface IAnimateIncomingMessages
    {
        /// <summary>
        /// Raised with a bool as the social log panel opens or closes.
        /// </summary>
        event Action<bool> OnPanelVisible;

        /// <summary>
        /// OFF, which is the same value as CLOSED, means no panel is open.
        /// </summary>
        SocialLogState CurrentSocialLogState { get; }

        void AnimateSocialButton();
    }
}
