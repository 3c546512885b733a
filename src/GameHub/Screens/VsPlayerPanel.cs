/*
 * Shows one player's frame on the loading screen: name, portrait, rating, AI difficulty and karma
 * panels, a fake loader, and tint elements that fade to the player's colour. Awake caches the
 * child panels and forwards the loader's finish event as LoaderFinished. Setup fills the panels,
 * sets the tint to white at once and starts the loader. Later, when a colour mapping is announced,
 * the tint fades to the slot colour. A frame counts as finished only once no tint is still fading
 * and the loader reports that it is done.
 */
using System;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic;
using Common.Net;
using Common.Unity.PlayerPortrait;
using Common.Unity.UI;
using GameHub.Misc;
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Screens
{
    public class VsPlayerPanel : MonoBehaviour
    {
        [SerializeField] private FadeToColor[] fadeColors;
        [SerializeField] private LocalizedTextComponent playerName;
        private PlayerPortraitConnection portraitConnection;

        /// <summary>
        /// These child components are looked up once in Awake, so the prefab must contain them
        /// before Setup is called.
        /// </summary>
        private FakeLoaderPanel loaderPanel;
        private AiDifficultyPanel aiDifficultyPanel;
        private EloPanel eloPanel;
        private KarmaPanel karmaPanel;

        public event Action LoaderFinished;

        public bool IsLoaderFinished()
        {
            // A running fade counts as unfinished, even when the loader itself is already done.
            foreach (FadeToColor ftc in fadeColors)
            {
                if (ftc.IsFading)
                {
                    return false;
                }
            }

            return loaderPanel.IsFinished;
        }

        public PlayerDetails PlayerDetails { get; private set; }

        private void Awake()
        {
            aiDifficultyPanel = GetComponentInChildren<AiDifficultyPanel>();
            eloPanel = GetComponentInChildren<EloPanel>();
            portraitConnection = GetComponentInChildren<PlayerPortraitConnection>();
            karmaPanel = GetComponentInChildren<KarmaPanel>();
            loaderPanel = GetComponentInChildren<FakeLoaderPanel>();

            // Subscribed once for the life of the component, because the loader is one of its own
            // children.
            loaderPanel.OnLoaderFinished += OnLoaderFinished;
        }

        private void OnEnable()
        {
            // The subscription follows enable and disable, so only active frames react to colour
            // mappings.
            ColorHelper.OnColorMappingSet += OnColorSet;
        }

        private void OnDisable()
        {
            // On disable the portrait created in Setup is removed and the player is cleared.
            // Frames that were never set up skip this step.
            if (PlayerDetails != null)
            {
                portraitConnection.Remove(true);
                PlayerDetails = null;
            }

            ColorHelper.OnColorMappingSet -= OnColorSet;
        }

        private void OnColorSet()
        {
            int slotId = PlayerDetails.Index;
            Color color = Color.white;
            // Slot ids below zero keep the white tint, for example -1. Only slot 0 and above look
            // up a player colour.
            if (slotId > -1)
            {
                color = ColorHelper.GetPlayerButtonColorBySlotId(slotId);
            }

            SetColor(color, false);
        }

        private void SetColor(Color color, bool immediately)
        {
            foreach (FadeToColor ftc in fadeColors)
            {
                ftc.FadeTo(color, immediately);
            }
        }

        private void OnLoaderFinished()
        {
            if (LoaderFinished != null)
                LoaderFinished.Invoke();
        }

        public void Setup(GameInformation gi, PlayerDetails d, ExpansionsEnum exp, float loadTime)
        {
            PlayerDetails = d;

            playerName.text = d.Name;
            playerName.gameObject.SetActive(true);

            string id = portraitConnection.GetIdForPortrait(d);
            portraitConnection.CreatePlayerPortrait("LoadingScreen_" + id, d);

            // An instant white start, so a later colour mapping fades to the player's colour from
            // white.
            SetColor(Color.white, true);

            eloPanel.Setup(d, exp);
            aiDifficultyPanel.Setup(d);
            karmaPanel.Setup(d);
            // The load time is split 80/20. For example, 5 seconds gives 4 and 1.
            loaderPanel.StartLoading(d, loadTime*0.8f, loadTime*0.2f);
        }

        public void FinishLoader()
        {
            loaderPanel.FinishLoadingQuickly();
        }
    }
}
