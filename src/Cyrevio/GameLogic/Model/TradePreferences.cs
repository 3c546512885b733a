using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.Unity.UI.Trade;
using Common.Net;
using GameSparks.Core;
using System.Collections.Generic;
using UnityEngine;


namespace Cyrevio.GameLogic.Model
{
  public class TradePreferences
  {
    /// <summary>
    /// Both selections start at zero, so CreateEmpty reports IsEmpty.
    /// </summary>
    private TradePreferences()
    {
      PlayerCardsSelected = ResourceVector.Zero;
      OpponentCardsSelected = ResourceVector.Zero;
    }

    public ResourceVector PlayerCardsSelected { get; private set; }

    public ResourceVector OpponentCardsSelected { get; private set; }

    public static TradePreferences CreateEmpty()
    {
      return new TradePreferences();
    }

    public static TradePreferences CreateFromBoardInfo(TradeBoardInfo boardInfo)
    {
      return new TradePreferences()
      {
        PlayerCardsSelected = boardInfo.PlayerCardsSelected,
        OpponentCardsSelected = boardInfo.OpponentCardsSelected,
      };
    }

    public bool IsEmpty()
    {
      // Sums are compared as floats with a tolerance. Empty means both selections total zero.
      float amountSelected = (float)(PlayerCardsSelected.Sum + OpponentCardsSelected.Sum);
      return Mathf.Approximately(amountSelected, 0);
    }

    public TradeBoardInfo GetTradeBoardInfo()
    {
      return new TradeBoardInfo()
      {
        OpponentCardsSelected = OpponentCardsSelected.Copy(),
        PlayerCardsSelected = PlayerCardsSelected.Copy(),
      };
    }

    /// <summary>
    /// Can be used to convert the object to a json string, which can
    /// be cached or send over HTTP.
    /// </summary>
    /// <returns>Json representation of trade preferences</returns>
    public string ToJsonString()
    {
      // Convert the resource vector to cardbundles, which then can be
      // thrift serialized into a string. The string can be converted into
      // json with "To".
      CardBundleModel playerCardsBundle = PlayerCardsSelected.ToBundle();
      CardBundleModel opponentCardsBundle = OpponentCardsSelected.ToBundle();
      // CurrentFormat is shared static state. It is set to binary on both save and load so the
      // text decodes, and it stays binary for later Serializer users.
      Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
      string playerCardsText = Thrift.Utilities.Serializer.SaveAsText(playerCardsBundle);
      string opponentCardsText = Thrift.Utilities.Serializer.SaveAsText(opponentCardsBundle);
      // These keys must match the ones FromJsonString reads.
      Dictionary<string, object> bundleDict = new Dictionary<string, object>()
      {
        {"playersCards", playerCardsText},
        {"opponentsCards", opponentCardsText}
      };
      return GSJson.To(bundleDict);
    }

    /// <summary>
    /// Can be used to convert a json string to a TradePreferences object.
    /// </summary>
    /// <param name="json">Json representation of TradePreferences</param>
    /// <param name="isLocalPlayer">Set to false to swap player and opponent cards</param>
    /// <returns>TradePreferences object</returns>
    public static TradePreferences FromJsonString(string json, bool isLocalPlayer = true)
    {
      // Convert the json string to a dictionary, which is
      // more suited for manipulation.
      Dictionary<string, object> dict = (Dictionary<string, object>)GSJson.From(json);
      // A missing key throws KeyNotFoundException, and a non-string value throws
      // InvalidCastException.
      string playerCardsText = (string)dict["playersCards"];
      string opponentCardsText = (string)dict["opponentsCards"];
      Thrift.Utilities.Serializer.CurrentFormat = Thrift.Utilities.Serializer.Format.binary;
      CardBundleModel playerCardsBundle = Thrift.Utilities.Serializer.LoadAsText<CardBundleModel>(playerCardsText);
      CardBundleModel opponentCardsBundle = Thrift.Utilities.Serializer.LoadAsText<CardBundleModel>(opponentCardsText);
      TradePreferences preferences = new TradePreferences();
      // Stored from the writer's side. For another player's entry the sides swap, so
      // PlayerCardsSelected means the local player's cards.
      if (isLocalPlayer)
      {
        preferences.PlayerCardsSelected = playerCardsBundle.ToResourceVector();
        preferences.OpponentCardsSelected = opponentCardsBundle.ToResourceVector();
      } else
      {
        preferences.PlayerCardsSelected = opponentCardsBundle.ToResourceVector();
        preferences.OpponentCardsSelected = playerCardsBundle.ToResourceVector();
      }

      return preferences;
    }

    public static Dictionary<string, TradePreferences> DictFromJsonList(GSData data, List<PlayerDetails> players, PlayerDetails localPlayer, string jsonKey = "tradePreferences")
    {
      Dictionary<string, TradePreferences> tradePrefDictionary = new Dictionary<string, TradePreferences>();
      // Null data or a missing key gives an empty dictionary.
      if (data != null && data.ContainsKey(jsonKey))
      {
        IDictionary<string, object> preferencesData = data.GetGSData(jsonKey).BaseData;
        foreach (string key in preferencesData.Keys)
        {
          string jsonString = (string)preferencesData[key];
          // A key with no matching player makes Find return null, and player.Id then throws.
          PlayerDetails player = players.Find(pl => pl.Id == key);
          bool isLocalPlayer = player.Id == localPlayer.Id;
          TradePreferences preferences = TradePreferences.FromJsonString(jsonString, isLocalPlayer);

          tradePrefDictionary.Add(key, preferences);
        }
      }

      return tradePrefDictionary;
    }
  }
}
