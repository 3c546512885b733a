/*
 * Fades a chat screen in and out around its chat panel using a state machine that runs every
 * frame. Update writes currentAlpha to the panel's canvas group and then moves between the fade
 * states depending on whether the cursor is over the panel or the input is focused. Each switch
 * toward showing or hiding also tells the panel's entries to fade to 1 or 0. Show resets the state
 * to Invisible, and starting a whisper begins a fade-in.
 */
using Common.Net;
using Common.Unity.Utilities;
using UnityEngine;

namespace Common.Screens.Chat
{
    public class ChatScreen : MainMenuBaseChatScreen
    {
        public enum ScreenFadeState { Visible, Invisible, WaitForFadeOut, FadeIn, FadeOut }
        public ScreenFadeState fadeState = ScreenFadeState.Invisible;

        /// <summary>
        /// Seconds the panel stays fully shown after the cursor leaves and the input loses focus,
        /// before fading out.
        /// </summary>
        [SerializeField]
        public float fadeOutWaitTime = 2.0f;

        /// <summary>
        /// Alpha change per second; at 20 a full fade-in takes 0.05 seconds.
        /// </summary>
        [SerializeField]
        public float fadeInSpeed = 20.0f;

        /// <summary>
        /// Alpha change per second; at 0.9 a full fade-out takes about 1.1 seconds.
        /// </summary>
        [SerializeField]
        public float fadeOutSpeed = 0.9f;

        float currentAlpha = 0;
        /// <summary>
        /// Time at which WaitForFadeOut began.
        /// </summary>
        float timeStamp = 0.0f;

        public override void BeginWhisperChat(string playerID, string displayName, bool isOnline)
        {
            base.BeginWhisperChat(playerID, displayName, isOnline);
            // Starts a fade-in. If neither the cursor nor input focus holds the panel, the FadeIn
            // state turns into FadeOut on the next update.
            fadeState = ScreenFadeState.FadeIn;
        }

        public override void Show(System.Action onDone = null)
        {
            base.Show(onDone);

            // Entries start transparent and the state is Invisible, so the screen only appears
            // once focus, or hovering after a fade has started, brings it in.
            refs.chatPanel.SetAlphaForEntries(0);
            fadeState = ScreenFadeState.Invisible;
        }

        public override void ActivateInput()
        {
            refs.chatPanel.ActivateInputField();
        }

        void Update()
        {
            if (refs == null)
            {
                return;
            }

            // Alpha is applied before the state update, so a change computed in this frame shows
            // in the next one.
            refs.panelCanvasGroup.alpha = currentAlpha;

            // && binds tighter than ||. Input focus alone always counts, while hovering counts
            // only when the state is not Invisible, so hovering an invisible panel does not bring
            // it back.
            bool constrainActiveState = fadeState != ScreenFadeState.Invisible && refs.chatPanel.IsCursorOverPanel() || refs.chatPanel.IsInputFieldFocused;

            switch (fadeState)
            {
                case ScreenFadeState.Visible:

                    if (!constrainActiveState)
                    {
                        fadeState = ScreenFadeState.WaitForFadeOut;
                        timeStamp = Time.time;
                    }

                    break;

                case ScreenFadeState.Invisible:

                    if (constrainActiveState)
                    {
                        fadeState = ScreenFadeState.FadeIn;
                        refs.chatPanel.SetAlphaForEntries(1);
                    }

                    break;

                case ScreenFadeState.WaitForFadeOut:
                    if (constrainActiveState)
                    {
                        fadeState = ScreenFadeState.Visible;
                    }

                    // For example, with fadeOutWaitTime 2, a wait that began at time 10 switches
                    // to FadeOut on the first frame at 12 or later.
                    if (Time.time - timeStamp >= fadeOutWaitTime)
                    {
                        fadeState = ScreenFadeState.FadeOut;
                        refs.chatPanel.SetAlphaForEntries(0);
                    }

                    break;

                case ScreenFadeState.FadeIn:

                    if (!constrainActiveState)
                    {
                        fadeState = ScreenFadeState.FadeOut;
                        refs.chatPanel.SetAlphaForEntries(0);
                    }

                    currentAlpha += Time.deltaTime * fadeInSpeed;
                    // The increment can overshoot 1, and clamping is what makes the equality test
                    // below reachable.
                    currentAlpha = Mathf.Clamp01(currentAlpha);

                    if (currentAlpha == 1)
                    {
                        fadeState = ScreenFadeState.Visible;
                    }

                    break;

                case ScreenFadeState.FadeOut:

                    if (constrainActiveState)
                    {
                        fadeState = ScreenFadeState.FadeIn;
                        refs.chatPanel.SetAlphaForEntries(1);
                    }

                    currentAlpha -= Time.deltaTime * fadeOutSpeed;
                    currentAlpha = Mathf.Clamp01(currentAlpha);

                    // On reaching 0 the filter panel is closed so it does not stay open on an
                    // invisible screen.
                    if(currentAlpha <= 0)
                    {
                        fadeState = ScreenFadeState.Invisible;
                        refs.chatPanel.CloseFilterPanel();
                    }

                    break;

            }
        }
    }
}
