/*
 * Keeps each player's trade preferences, tagged with player index and id, and raises
 * PreferencesUpdated after every change. In a multiplayer match it asks the server for all
 * preferences when the game starts. Server pushes through TradePreferencesChanged rebuild the
 * whole list for the players in the current game. A local change replaces only the local player's
 * entry and, in multiplayer, is also sent to the server and recorded as an analytics event.
 * Looking up an index with no entry returns an empty preference set instead of null.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.UI.Trade;
using Common.GameLogic.Controllers;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;
using UnityEngine.Analytics;

namespace Cyrevio.Unity.Components
{
    public class TradePreferencesController : MonoBehaviour
    {
        private List<TradePrefsForPlayer> tradePreferences = new List<TradePrefsForPlayer>();

        public static TradePreferencesController Instance { get; private set; }

        public event Action PreferencesUpdated;

        private void Awake()
        {
            // Set in Awake so other components can reach the instance from their own Start.
            Instance = this;
        }

        private void Start()
        {
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                UnityPlayerController.Instance.WhenGameStarted(this, OnGameStarted);
            }

            // Subscribed whether or not multiplayer is running; OnDestroy removes it.
            CommonNetworking.Instance.GameSparksListener.TradePreferencesChanged += SetTradePreferencesFromDictionary;
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }

            CommonNetworking.Instance.GameSparksListener.TradePreferencesChanged -= SetTradePreferencesFromDictionary;
        }

        public TradePreferences GetPreferencesForPlayerIndex(int index)
        {
            // Find returns the first entry with that index, or null, which leads to the empty
            // preferences.
            TradePrefsForPlayer pref = tradePreferences.Find(p => p.Index == index);
            return pref != null ? pref.Preferences : TradePreferences.CreateEmpty();
        }

        private void OnGameStarted(DelayedControllerEvent delayedEvent)
        {
            CommonNetworking.Instance.GameSparksSender.SendGetTradePreferences(tradePrefs =>
            {
                SetTradePreferencesFromDictionary(tradePrefs);
            });
        }

        public void SetTradePreferencesForLocalPlayer(TradeBoardInfo boardInfo)
        {
            string localId = CommonNetworking.Instance.LocalPlayer.Details.Id;
            int localIndex = CommonNetworking.Instance.LocalPlayer.Details.Index;
            // Any old entry for the local id is removed first, so re-saving leaves a single local
            // entry.
            tradePreferences.RemoveAll(tp => tp.Id == localId);

            var pref = TradePreferences.CreateFromBoardInfo(boardInfo);
            var prefForPlayer = new TradePrefsForPlayer(pref, localIndex, localId);
            tradePreferences.Add(prefForPlayer);
            if (CommonNetworking.Instance.MatchConnecting.IsMultiplayerRunning)
            {
                CommonNetworking.Instance.GameSparksSender.SendSetTradePreferences(pref);
                Analytics.CustomEvent("tradePreferences");
            }
            TrySendPreferencesUpdated();
        }

        private void SetTradePreferencesFromDictionary(Dictionary<string, TradePreferences> tradePrefs)
        {
            // The list is cleared, so any player missing from the dictionary loses their entry,
            // including the local player.
            tradePreferences.Clear();

            // get list of preferences by index
            foreach (var player in PlayerCollection.Instance.PlayersInCurrentGame.Values)
            {
                string id = player.Id;
                // Players with no dictionary entry are skipped, and dictionary ids that aren't in
                // the current game are ignored.
                if (tradePrefs.ContainsKey(id))
                {
                    int index = player.Index;
                    var prefForPlayer = new TradePrefsForPlayer(tradePrefs[id], index, id);
                    tradePreferences.Add(prefForPlayer);
                }
            }

            TrySendPreferencesUpdated();
        }

        private void TrySendPreferencesUpdated()
        {
            // The null check is needed because the event is null while it has no subscribers.
            if (PreferencesUpdated != null)
            {
                PreferencesUpdated();
            }
        }

        private class TradePrefsForPlayer
        {
            public TradePrefsForPlayer(TradePreferences preferences, int index, string id)
            {
                Preferences = preferences;
                Id = id;
                Index = index;
            }

            public TradePreferences Preferences { get; private set; }
            public int Index { get; private set; }
            public string Id { get; private set; }
        }
    }
}
