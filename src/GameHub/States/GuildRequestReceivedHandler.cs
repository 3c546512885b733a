/*
 * Shows guild owners a yes/no window overlay for each pending join request, one at a time. A
 * coroutine polls every half second until the window layer is free, then enqueues a prompt for the
 * first aspirant not yet prompted and keeps polling. It ends once a free pass finds nobody new.
 * Each incoming guild request event, plus one call on Start, restarts the loop, and the Yes and No
 * buttons send the reply, forget the player and hide the window.
 */
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameBase.Core.Globalization;
using Overlay = Common.Screens.Overlay;

namespace GameHub.States
{
    public class GuildRequestReceivedHandler : MonoBehaviour
    {
        public static GuildRequestReceivedHandler Instance { get; private set; }

        /// <summary>
        /// Players already prompted, matched by Id rather than by reference, so a fresh aspirant
        /// list does not prompt the same player again while their overlay is pending.
        /// </summary>
        private readonly List<PlayerDetails> alreadyShownGuildRequests = new List<PlayerDetails>();

        public event Action<Guild> AcceptGuildJoin;
        public event Action<Guild> DeclineGuildJoin;

        #region mono

        private void Awake()
        {
            // Cleared again in OnDestroy so the singleton never points at a destroyed component.
            Instance = this;
        }

        private void Start()
        {
            CommonNetworking.Instance.GameSparksListener.IncomingGuildRequestEvent += CheckShowGuildRequests;
            // Passes null because the handler ignores its argument; this covers requests that were
            // already waiting before the subscription.
            CheckShowGuildRequests(null);
        }

        private void OnDestroy()
        {
            // Unsubscribes so the networking listener stops calling into a destroyed object.
            CommonNetworking.Instance.GameSparksListener.IncomingGuildRequestEvent -= CheckShowGuildRequests;
            Instance = null;
        }

        #endregion

        #region event handlers

        private void OnAcceptGuildJoin(Guild guild)
        {
            if (AcceptGuildJoin != null)
            {
                AcceptGuildJoin(guild);
            }
        }

        private void OnDeclineGuildJoin(Guild guild)
        {
            if (DeclineGuildJoin != null)
            {
                DeclineGuildJoin(guild);
            }
        }

        #endregion

        #region private functions

        private void HideOverlay()
        {
            OverlayGenerator overlayGenerator = OverlayGenerator.Instance;
            // Hides only window overlays owned by this component, which are the prompts enqueued
            // by the coroutine.
            overlayGenerator.HideOverlays(Overlay.OverlayLayer.WINDOW, this, null);
        }

        private void RemoveFromAlreadyShownList(PlayerDetails player)
        {
            // Removing by Id lets the player be prompted again if they still appear among
            // aspirants on a later pass.
            alreadyShownGuildRequests.RemoveAll(p => p.Id == player.Id);
        }

        #endregion

        #region private functions

        private void CheckShowGuildRequests(Guild guild)
        {
            // Players who do not own a guild get no prompts, and no loop is started.
            if (!CommonNetworking.Instance.LocalPlayer.Guilds.IsGuildOwner())
            {
                return;
            }

            // Stops any running poll so at most one loop is active, and the new one re-reads the
            // aspirant list.
            StopAllCoroutines();
            StartCoroutine(WaitForNextJoinRequestToShow());
        }

        private IEnumerator WaitForNextJoinRequestToShow()
        {
            bool showed = false;
            while (!showed)
            {
                OverlayGenerator overlayGenerator = OverlayGenerator.Instance;
                if (!overlayGenerator.IsShowingOverlay(Overlay.OverlayLayer.WINDOW))
                {
                    // This assumes the loop is done and is reset below only if a prompt was
                    // enqueued. With aspirants A and B, one free pass shows A, a later one shows
                    // B, and the next finds nobody new and ends the loop.
                    showed = true;
                    List<PlayerDetails> players = CommonNetworking.Instance.LocalPlayer.Guilds.GetAspirantsForGuild();
                    foreach (PlayerDetails player in players)
                    {
                        PlayerDetails alreadyShownPlayer = alreadyShownGuildRequests.Find(p => p.Id == player.Id);
                        if (alreadyShownPlayer == null)
                        {
                            alreadyShownGuildRequests.Add(player);

                            string playerName = player.Name;
                            LString header = new LString("guild_accept_join_request_header"); ;
                            LString text = new LString("guild_accept_join_request_text");
                            string formattedText = string.Format(text, playerName);

                            Action onYesClicked = () => {
                                CommonNetworking.Instance.LocalPlayer.Guilds.AcceptGuildAspirant (player.Id, OnAcceptGuildJoin);
                                RemoveFromAlreadyShownList (player);
                                HideOverlay();
                            };

                            Action onNoClicked = () => {
                                CommonNetworking.Instance.LocalPlayer.Guilds.DeclineGuildAspirant (player.Id, OnDeclineGuildJoin);
                                RemoveFromAlreadyShownList (player);
                                HideOverlay();
                            };

                            OverlaySetup overlay = OverlaySetup.CreateSimpleWithConfirmCancel(OverlayType.MAINMENU, formattedText, header, onYesClicked, onNoClicked);
                            overlay.ButtonNaming = ButtonNaming.YES_NO;

                            overlayGenerator.EnqueueOverlay(Overlay.OverlayLayer.WINDOW, this, overlay);
                            // Keeps polling but shows at most one prompt per pass, so the next
                            // aspirant waits until this window closes.
                            showed = false;
                            break;
                        }
                    }
                }
                // Also runs once more after the final pass, before the loop exits.
                yield return new WaitForSeconds(0.5f);
            }  
        }

        #endregion
    }
}
