/*
 * Shows one chat line in the chat list and fades it in and out. UpdateEntry stores the entry and
 * its header color, and Format builds a localized header for the chat type, then appends the
 * message in that color. Start picks a starting alpha and a fade. FadeTo records the target alpha
 * and schedules StartFading, which runs the Fade coroutine; Fade moves the CanvasGroup alpha
 * toward the target at speeds read from the ChatScreen. Awake must run before Alpha is used,
 * because it finds the ChatScreen and adds the CanvasGroup. A click raises ButtonClickedEvent with
 * this entry, and the listener is attached only while the object is enabled.
 */
using System;
using System.Collections;
using Common.Unity.Utilities;
using UnityEngine;
using UnityGameBase.Core.Extensions;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;

namespace Common.Screens.Chat
{
    public class ChatUIEntry : MonoBehaviour
    {
        [SerializeField] private LocalizedTextComponent textComponent;

        [SerializeField] private Button entryButton;

        private ChatScreen chatScreen;
        private CanvasGroup canvasGroup;

        public event Action<ChatUIEntry> ButtonClickedEvent;

        private Color headerColor;

        /// <summary>
        /// When false, Start always fades the entry in from 0 to 1 and never schedules a fade-out.
        /// </summary>
        [SerializeField] private bool enableFadeOut = true;

        /// <summary>
        /// When false, Start returns before touching alpha, so the CanvasGroup keeps whatever alpha
        /// it already has.
        /// </summary>
        private bool allowStartFade = true;

        public ChatType ChatType { get; set; }

        public float PanelSize { get; set; }

        public ChatEntry ChatEntry { get; private set; }

        public bool AllowStartFade
        {
            get { return allowStartFade; }
            set { allowStartFade = value; }
        }

        private float targetAlpha = 1f;

        /// <summary>
        /// The delay is in seconds. Fade reads targetAlpha on every step, so a newer call also
        /// redirects any fade that is still running.
        /// </summary>
        public void FadeTo(float alpha, float delay = 0f)
        {
            targetAlpha = alpha;
            Invoke("StartFading", delay);
        }

        void StartFading()
        {
            StopCoroutine(Fade());

            // Unity refuses to start a coroutine on an inactive GameObject, so an inactive entry
            // keeps its current alpha.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(Fade());
            }
        }

        IEnumerator Fade()
        {
            // This is the fallback when no ChatScreen is found. Alpha only spans 0 to 1, so at
            // 1000 per second the target is reached in the first step (a deltaTime of 0.016 gives
            // a step of 16).
            var speed = 1000f;

            if (chatScreen != null)
                speed = targetAlpha < 1.0f ? chatScreen.fadeOutSpeed : chatScreen.fadeInSpeed;

            // The exact comparison ends the loop because MoveTowards returns the target itself
            // once it lies within one step.
            while (Alpha != targetAlpha)
            {
                // Example: a speed of 2 and a deltaTime of 0.02 give a step of 0.04 per frame, so
                // fading from 1 to 0 takes 25 frames.
                Alpha = Mathf.MoveTowards(Alpha, targetAlpha, Time.deltaTime * speed);
                yield return new WaitForEndOfFrame();
            }

            yield return null;
        }

        public float Alpha
        {
            get { return canvasGroup.alpha; }

            set { canvasGroup.alpha = value; }
        }

        public bool DontFadeInOnStart { get; set; }

        private void Awake()
        {
            chatScreen = ScreenManager.Instance.GetScreen<ChatScreen>("ChatScreen");
            // Alpha reads and writes this CanvasGroup, so nothing may use Alpha before Awake.
            canvasGroup = this.AddComponentIfNotExists<CanvasGroup>();
        }

        void Start()
        {
            if (!AllowStartFade)
            {
                return;
            }

            if (enableFadeOut)
            {
                // Lobby entries, and entries created while the chat screen is fading in or
                // visible, fade in from transparent. Otherwise, DontFadeInOnStart keeps the entry
                // invisible. Failing that, the entry appears fully and fades out after
                // fadeOutWaitTime.
                if (ChatType == ChatType.Lobby || chatScreen.fadeState == ChatScreen.ScreenFadeState.FadeIn ||
                    chatScreen.fadeState == ChatScreen.ScreenFadeState.Visible)
                {
                    Alpha = 0f;
                    FadeTo(1f);
                }
                else if (DontFadeInOnStart)
                {
                    Alpha = 0f;
                }
                else
                {
                    Alpha = 1f;
                    FadeTo(0f, chatScreen.fadeOutWaitTime);
                }
            }
            else
            {
                Alpha = 0f;
                FadeTo(1f);
            }
        }

        void OnEnable()
        {
            // This is paired with the removal in OnDisable, so disabling and re-enabling the entry
            // never stacks duplicate click handlers.
            entryButton.onClick.AddListener(OnButtonClicked);
        }

        void OnDisable()
        {
            entryButton.onClick.RemoveListener(OnButtonClicked);
        }

        private void OnButtonClicked()
        {
            if (ButtonClickedEvent != null)
            {
                ButtonClickedEvent(this);
            }
        }

        /// <summary>
        /// toPlayer is read only for whisper entries, where it must not be null. A non-empty value
        /// marks an outgoing whisper and an empty one an incoming whisper.
        /// </summary>
        public void UpdateEntry(ChatEntry entry, Color color, string toPlayer)
        {
            ChatEntry = entry;
            headerColor = color;

            // The base color is reset to white because the header and message colors come from
            // rich-text tags built in Format.
            textComponent.color = Color.white;
            textComponent.text = Format(entry, toPlayer);
        }

        private string Format(ChatEntry entry, string toPlayer)
        {
            // The same hex color feeds both the localized header and the color tag around the
            // message.
            var colorString = Utilities.ColorToHex(headerColor);
            LString lstring = null;
            var text = string.Empty;

            if (ChatType == ChatType.WhisperChat && toPlayer.Length > 0)
            {
                lstring = new LString("chat_whisper_to_entry");
                text = lstring.Params(colorString, entry.idNamePair.displayName);
            }
            else if (ChatType == ChatType.WhisperChat)
            {
                lstring = new LString("chat_whisper_from_entry");
                text = lstring.Params(colorString, entry.idNamePair.displayName);
            }
            else if (ChatType == ChatType.System)
            {
                // System entries pass only the color, with no display name.
                lstring = new LString("chat_system_entry");
                text = lstring.Params(colorString);
            }
            else if (ChatType == ChatType.GuildChat)
            {
                lstring = new LString("chat_guild_entry");
                text = lstring.Params(colorString, entry.idNamePair.displayName);
            }
            else if (ChatType == ChatType.Lobby)
            {
                lstring = new LString("chat_lobby_entry");
                text = lstring.Params(colorString, entry.idNamePair.displayName);
            }
            else if (ChatType == ChatType.GameChat)
            {
                lstring = new LString("chat_game_entry");
                text = lstring.Params(colorString, entry.idNamePair.displayName);
            }

            // The width is measured on header plus message together. A chat type not matched above
            // leaves the header empty, so only the message is measured.
            var wordSize = Utilities.GetSizeOfWord(textComponent, text + entry.message);

            //Do a linebreak if the displayname and message cannot fit into a single line
            if (550 <= wordSize)
            {
                text += Environment.NewLine;
            }
            else
            {
                text += " ";
            }

            var msg = String.Format("<color=#{0}>{1}</color>", colorString, entry.message);

            // One more space always comes before the message, so single-line entries have two
            // spaces between header and message.
            text += " " + msg;

            return text;
        }
    }
}
