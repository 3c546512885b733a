/*
 * Fills a player frame's name texts, slot-colored images, texts and highlights, a brightened copy
 * of that color, and the avatar portrait. SetNameAsAI later replaces every name with a localized
 * message built from the name stored in Setup, so Setup must run first.
 */
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;
using Common.Net;
using UnityEngine;
using UnityEngine.UI;
using UnityGameBase.Core.Globalization;
using UnityGameBase.Core.XUI;
using Image = UnityEngine.UI.Image;

namespace Common.Unity.UI.PlayerView
{
    public class PlayerInfo : MonoBehaviour
    {
        private const string AI_NAME_KEY = "custom_match_ai";
        private const string AI_REPLACEMENT_KEY = "ingame_ai_replace";

        [SerializeField] private LocalizedTextComponent[] playerNames;
        [SerializeField] private Image[] imagesForPlayerColor;

        [SerializeField]
        [TooltipAttribute("Gets highlighted with playercolor, but brighter.")]
        private Image[] imagesForHighlightedPlayerColor;

        [SerializeField] private Text[] textsForPlayerColor;

        [SerializeField] private HighlightColorHelper[] hightlightsForPlayerColor;

        [SerializeField] private Common.Unity.PlayerPortrait.PlayerPortraitConnection avatarPortrait;

        /// <summary>
        /// Kept so SetNameAsAI can still use the real name after the visible texts are overwritten.
        /// </summary>
        string originalPlayerName;

        /// <summary>
        /// The slot color is multiplied by this on every channel, including alpha; for example,
        /// with the default 2, (0.3, 0.2, 0.1, 1) becomes (0.6, 0.4, 0.2, 2).
        /// </summary>
        [SerializeField] private float colorBrightnessFactor = 2f;

        /// <summary>
        /// False when no portrait is assigned.
        /// </summary>
        public bool IsAvatarVisible { get { return avatarPortrait != null && avatarPortrait.IsAvatarVisible; } }

        public void Setup(int slotIdx, string playerName, CommonPlayerState player)
        {
            originalPlayerName = playerName;
            foreach (var item in playerNames)
            {
                item.text = playerName;
            }

            var color = ColorHelper.GetHudColorBySlotId(slotIdx);
            foreach (var item in imagesForPlayerColor)
            {
                item.color = color;
            }

            foreach (var item in textsForPlayerColor)
            {
                item.color = color;
            }

            foreach (var item in hightlightsForPlayerColor)
            {
                item.SetHighlightColor(color);
            }

            // The brightened color is used only by the highlighted images that follow.
            color *= colorBrightnessFactor;

            foreach (var item in imagesForHighlightedPlayerColor)
            {
                item.color = color;
            }

            // Details are looked up by CommunicationId; this step requires avatarPortrait to be
            // assigned.
            var playerDetails = PlayerCollection.Instance.GetPlayerDetailsById(player.CommunicationId);
            var id = avatarPortrait.GetIdForPortrait(playerDetails);
            avatarPortrait.CreatePlayerPortrait(id, playerDetails);
        }

        public void SetNameAsAI()
        {
            var replaceMsg = new LString(AI_REPLACEMENT_KEY);
            foreach (var item in playerNames)
            {
                // Always built from the stored original name, so calling this again does not nest
                // the message.
                item.text = replaceMsg.Params(originalPlayerName);
            }
        }
    }
}
