/*
 * Keeps the local player's list of blocked players in step with the GameSparks backend and offers
 * confirmation dialogs for blocking and unblocking. Start subscribes to authentication changes.
 * After that, an authenticated session fetches the list and an unauthenticated one gets an empty
 * list. Block and unblock requests send a player id, and the list handed back in the callback
 * replaces the whole local list. The static dialog helpers build a yes/no overlay whose confirm
 * button calls through the local player's Blacklist instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityGameBase.Core.Globalization;
using Common.Net;
using Common.Screens;
using Common.Screens.Overlay;
using Common.Unity.Utilities;

namespace Common.PlayerAccount.Blacklist
{
  public class BlacklistCollection : MonoBehaviour
  {
    /// <summary>
    /// Null until the first fetch answers, then replaced as a whole by each server reply.
    /// </summary>
    public List<PlayerDetails> BlockedPlayers { get; private set; }

    private void Start ()
    {
      CommonNetworking.Instance.Authentication.AuthenticationChanged += OnAuthenticated;
      // Called once directly so that a session already authenticated before Start still loads the
      // list.
      this.OnAuthenticated();
    }

    private void OnAuthenticated()
    {
      if (CommonNetworking.Instance.Authentication.AuthType != AuthenticationType.None)
      {
        // Asynchronous: BlockedPlayers keeps its previous value until SetBlockedPlayers runs with
        // the reply.
        CommonNetworking.Instance.GameSparksSender.SendGetBlockedPlayers(SetBlockedPlayers);
      }
      else
      {
        BlockedPlayers = new List<PlayerDetails>();
      }
    }

    public void BlockPlayer(string playerId, bool showTickerMessage = false)
    {
      CommonNetworking.Instance.GameSparksSender.SendBlockPlayer(playerId,
        players =>
      {
        SetBlockedPlayers(players);
        // Friends details are refreshed after blocking, a step the unblock path does not take.
        CommonNetworking.Instance.LocalPlayer.Friends.UpdateFriendsDetails();

        if (showTickerMessage == true)
        {
          string header = new LString("block_player_was_blocked_header").ToString();
          string text = new LString("block_player_was_blocked_text").ToString();
          MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header, text);
        }
      }
        );
    }

    public void UnblockPlayer(string playerId, bool showTickerMessage = false)
    {
      CommonNetworking.Instance.GameSparksSender.SendUnblockPlayer(playerId,
        players =>
      {
        SetBlockedPlayers(players);

        if (showTickerMessage == true)
        {
          LString header = new LString("block_player_was_blocked_header");
          LString text = new LString("block_player_was_unblocked_text");
          MonoBehaviourSingleton<TickerOverlayGenerator>.Instance.ShowOverlay(header.ToString(), text.ToString());
        }
      }
        );
    }

    public bool IsBlocked(PlayerDetails player)
    {
      return IsBlocked(player.Id);
    }

    public bool IsBlocked(string playerId)
    {
      // Before the first server reply, every player counts as not blocked.
      if (BlockedPlayers == null)
      {
        return false;
      }
      PlayerDetails found = BlockedPlayers.Find(p => p.Id == playerId);
      return found != null;
    }

    public List<PlayerDetails> GetPlayersNameContains(string searchDisplayName)
    {
      // Case-insensitive substring match through ToLower on both sides. Example: searching "ANN"
      // finds a player named "hannah".
      return this.BlockedPlayers.FindAll(p => p.Name.ToLower().Contains(searchDisplayName.ToLower()));
    }

    private void SetBlockedPlayers(List<PlayerDetails> players)
    {
        BlockedPlayers = players;
    }

    private void TrySend(Action action)
    {
      if (action != null)
      {
        action();
      }
    }

    public static void BlockPlayerDialogue(object creator, PlayerDetails player, OverlayType overlay, Action onDone = null, bool showTickerMessage = false)
    {
      // The lambda goes through CommonNetworking's local player rather than a given
      // BlacklistCollection, which lets these helpers be static.
      Action<string> action = str => CommonNetworking.Instance.LocalPlayer.Blacklist.BlockPlayer(str, showTickerMessage);
      BlockUnblockDialogue(creator, player, true, overlay, onDone, action);
    }

    public static void UnblockPlayerDialogue(object creator, PlayerDetails player, OverlayType overlay, Action onDone = null, bool showTickerMessage = false)
    {
      Action<string> action = str => CommonNetworking.Instance.LocalPlayer.Blacklist.UnblockPlayer(str, showTickerMessage);
      BlockUnblockDialogue(creator, player, false, overlay, onDone, action);
    }

    private static void BlockUnblockDialogue(object creator, PlayerDetails player, bool block, OverlayType overlay, Action onDone, Action<string> action)
    {
      string playerName = player.Name;
      string title;
      string text;

      if (block == true)
      {
        title = new LString("block_wanna_block_header");
        text = new LString("block_wanna_block_text").Params(playerName);
      }
      else
      {
        title = new LString("block_wanna_unblock_header");
        text = new LString("block_wanna_unblock_text").Params(playerName);
      }

      Action confirmAction = () =>
      {
        // Both buttons close the creator's window-layer overlays and pass onDone to HideOverlays.
        // Confirm then sends the block or unblock request for player.Id.
        OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, creator, onDone);
        action(player.Id);
      };

      Action cancelAction = () =>
      {
        OverlayGenerator.Instance.HideOverlays(OverlayLayer.WINDOW, creator, onDone);
      };

      //Normally in UI, the yes/no button have confirm, cancel. Cancel meaning "no", thus here we push cancelAction's with yes/no naming convention.
      Common.Screens.Overlay.OverlaySetup setup =
        OverlaySetup.CreateSimpleWithConfirmCancel(overlay, text, title,
        confirmAction, cancelAction, null);

      setup.ButtonNaming = ButtonNaming.YES_NO;
      OverlayGenerator.Instance.EnqueueOverlay(OverlayLayer.WINDOW, creator, setup);
    }
  }
}
