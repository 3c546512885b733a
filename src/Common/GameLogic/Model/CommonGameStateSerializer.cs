/*
 * Saves, loads and deletes game states as serialized files and keeps a per-user index of local
 * saves in step with them. Each path starts from the logged-in user name and sits under the
 * application's persistent data folder. Saves and deletes start storage operations, then wait for
 * them on a hidden, persistent component that polls each frame before running the caller's
 * callback. Every serialize or deserialize call first sets the shared static
 * Serializer.CurrentFormat, so the format must be set again right before each call. Scenarios and
 * tutorials are read synchronously from bundled resources instead.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Thrift.Utilities;
using UnityGameBase.Core.IO;

using Common.Filesystem.Model;
using Common.Net;
using Common.GameLogic;
using Common.GameLogic.Model;

namespace Common.GameLogic.Model
{
  /// <summary>
  /// A MonoBehaviour only so it can run coroutines; callers use the static methods, which reach the
  /// lazily created Instance.
  /// </summary>
  public class CommonGameStateSerializer : MonoBehaviour
  {
    const string FileExtension = ".txt";
    const string GamePresetGameStatesLocation = "scenarios";
    const string SaveGameLocation = "saved";
    /// <summary>
    /// Format applied before every save-game serialization in this class.
    /// </summary>
    const Serializer.Format SaveGameFormat = Serializer.Format.binary;

    #region public

    /// <summary>
    /// Saves the state under the user's save path and adds or updates its index entry. The index
    /// update starts right away; it does not wait for the file write to finish. The callback gets
    /// true once the write operation reports done.
    /// </summary>
    public static void SaveLocalGame(GameType gameType, CommonGameState gameState, Action<bool> onLocalGameSaved = null)
    {
      Serializer.CurrentFormat = SaveGameFormat;
      var serializedSaveGame = Serializer.SaveAsText(gameState);
      var path = GetSaveGamePath(gameType, gameState.Id);
      var mySave = Storage.Save(path, serializedSaveGame);
      Instance.ScheduleIO(mySave, () =>
      {
        if (onLocalGameSaved != null)
        {
          onLocalGameSaved(true);
        }
      }
      );
      // Runs through LoadSaveGameIndex, so the index is read, changed and written back
      // asynchronously.
      UpdateOrAddSaveGameInIndex(gameType, gameState, SaveGameType.LocalGame);
    }

    /// <summary>
    /// Writes to the given path as is: no index entry, no callback and no wait for completion.
    /// </summary>
    public static void SaveGameViaClick(CommonGameState gameState, string path)
    {
      Serializer.CurrentFormat = SaveGameFormat;
      var serializedSaveGame = Serializer.SaveAsText(gameState);

      var mySave = Storage.Save(path, serializedSaveGame);
    }

    // Saves the game to a bin file and overrides older debug save for each turn
    public static void DebugSaveGame(CommonGameState gameState, bool isBeforStart=false)
    {
      Serializer.CurrentFormat = SaveGameFormat;
      var serializedSaveGame = Serializer.SaveAsText(gameState);

      // Relative to persistentDataPath, so autosaves stay apart from the user-named save files.
      var folderPath = "autosaves";
      var fullFolderPath = Application.persistentDataPath + "/" + folderPath;

      var fileName = "";
      // The name depends on the turn and the active player, so a later save for the same turn and
      // player overwrites the earlier file. Example: turn 5 with active player 2 gives
      // "autosaves/turn_5_player_2.bin".
      if (gameState.CyrevioGameState != null)
      {
        if (isBeforStart)
        {
          fileName = "Start";
        }
        else if (gameState.CyrevioGameState.Match.IsStartPhase(gameState.CyrevioGameState))
        {
          // Start-phase turns get an "S" prefix, so they don't collide with regular turn numbers.
          fileName = "turn_S" + gameState.CyrevioGameState.Match.StartPhaseTurnNumber + "_player_" + gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState);
        }
        else if (gameState.CyrevioGameState.Player.Count > 0 )
        {
          fileName = "turn_" + gameState.CyrevioGameState.Match.TurnNumber + "_player_" + gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState);
        }
      }
      else if ((gameState.RivalsGameState != null) )
      {
        fileName = "turn_" + gameState.RivalsGameState.MatchState.TurnNumber + "_player_" + gameState.RivalsGameState.MatchState.GetActivePlayerId(gameState.RivalsGameState);
      }

      // Create folder if it doesn't exist
      if (!Directory.Exists(fullFolderPath))
      {
        Directory.CreateDirectory(fullFolderPath);
      }

      Storage.Save(fullFolderPath + "/" +fileName + ".bin", serializedSaveGame);
    }

    public static void RemoveLocalGame(GameType gameType, string id, Action<bool> onLocalGameRemoved = null)
    {
      var path = GetSaveGamePath(gameType, id);
      var myDelete = Storage.Delete(path);
      // Started before the delete finishes. The callback waits only for the file delete, not for
      // the index write.
      RemoveSaveGameFromIndex(gameType, id);

      Instance.ScheduleIO(myDelete, () =>
      {
        if (onLocalGameRemoved != null)
        {
          onLocalGameRemoved(true);
        }
      }
      );
    }

    public static void LoadSaveGameIndex(Action<SaveGames> onSaveGamesAvailable)
    {
      var path = GetSaveGameIndexPath();
      var io = Storage.Load(path);
      Instance.ScheduleIO(io, () =>
      {
        // Fallback: any failure while reading or parsing the index leaves this empty collection,
        // so the first save can create a new index.
        SaveGames saveGames = SaveGames.CreateEmpty();

        try
        {
          var serializedSaveGames = io.GetContent();
          // Set inside the callback because another call may have changed the shared format since
          // this load was scheduled.
          Serializer.CurrentFormat = Serializer.Format.binary;
          saveGames = Serializer.LoadAsText<SaveGames>(serializedSaveGames);
        }
        catch (System.Exception)
        {
            Debug.LogWarning("List with savegames not found at " + path + " Creating new. ");
        }

        if (onSaveGamesAvailable != null)
        {
          onSaveGamesAvailable(saveGames);
        }
      }
      );
    }

    public static void LoadLocalGame(GameType gameType, string id, Action<CommonGameState> onLocalGameLoaded)
    {
      var path = GetSaveGamePath(gameType, id);
      LoadLocalGameWithPath(path, onLocalGameLoaded);
    }

    public static void LoadLocalGameWithPath(string path, Action<CommonGameState> onLocalGameLoaded)
    {
      // If the file does not exist, the callback is never called.
      if (Storage.Exists(path).FileExists)
      {
        var io = Storage.Load(path);
        Instance.ScheduleIO(io, () =>
        {
          var serializedSaveGame = io.GetContent();
          Serializer.CurrentFormat = Serializer.Format.binary;
          var ls = Serializer.LoadAsText<CommonGameState>(serializedSaveGame);

          if (onLocalGameLoaded != null)
          {
            onLocalGameLoaded(ls);
          }
        }
        );
      }
    }

    public static void LoadScenario(GameType gameType, string id, Action<CommonGameState> onScenarioLoaded)
    {
      LoadFromFile(gameType, id, GamePresetGameStatesLocation, onScenarioLoaded);
    }

    public static void LoadTutorial(GameType gameType, string id, Action<CommonGameState> onTutorialLoaded)
    {
      // Resource path without extension. Unlike LoadFromFile, it parses the asset's text rather
      // than its bytes, and it adds no game-type folder.
      var path = "scenarios/tutorials/" + id;
      TextAsset textAsset = Resources.Load<TextAsset>(path);
      CommonGameState commonGameState = null;

      try
      {
        Serializer.CurrentFormat = Serializer.Format.binary;
        commonGameState = Serializer.LoadAsText<CommonGameState>(textAsset.text);
      }
      catch (System.Exception ex)
      {
        Debug.LogException(ex);
        Debug.LogWarning("Tutorial was not found at " + path);
      }

      if (onTutorialLoaded != null)
      {
        onTutorialLoaded(commonGameState);
      }
    }

    public static void LoadFromFile(GameType gameType, string id, string folder, Action<CommonGameState> onScenarioLoaded)
    {
      Serializer.CurrentFormat = Serializer.Format.binary;

      // Built as folder, then the lower-cased GameType name, then id, all joined with "/", e.g.
      // "scenarios/<gametype>/<id>".
      string path = folder + "/" + GetGameTypePath(gameType) + "/" + id;
      Debug.Log("Will load scenario from resources: " + path);
      var textAsset = Resources.Load<TextAsset>(path);
      CommonGameState commonGameState = null;
      try
      {
        commonGameState = Serializer.Load<CommonGameState>(textAsset.bytes);
      }
      catch (System.Exception ex)
      {
        Debug.LogWarning(ex);
        commonGameState = null;
      }

      if (onScenarioLoaded != null)
      {
        onScenarioLoaded(commonGameState);
      }
    }

    #endregion

    #region private

    static void SaveSaveGameIndex(SaveGames saveGames)
    {
      var path = GetSaveGameIndexPath();
      Serializer.CurrentFormat = Serializer.Format.binary;
      var serializedSaveGames = Serializer.SaveAsText(saveGames);
      var mySave = Storage.Save(path, serializedSaveGames);
      // No callback: nothing waits for the index write.
      Instance.ScheduleIO(mySave, null);
    }

    void ScheduleIO(WrappedIO io, Action onDone)
    {
      // Outside play mode coroutines don't run, so the callback fires at once, without waiting for
      // the operation to finish.
      if (!Application.isPlaying)
      {
        if (onDone != null)
        {
          onDone();
        }

        return;
      }
      StartCoroutine(WaitForIsDone(io, onDone));
    }

    static string GetHashedUserName()
    {
      // The name is only Base64-encoded from its UTF-8 bytes, so the result can be turned back
      // into the name.
      var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(CommonNetworking.Instance.LocalPlayer.GetLoggedInUserName());
      return System.Convert.ToBase64String(plainTextBytes);
    }

    static string GetSaveGameIndexPath()
    {
      var hashedName = CommonGameStateSerializer.GetHashedUserName();
      var path = System.IO.Path.Combine(Application.persistentDataPath, hashedName + "-SaveGames.txt");
      return path;
    }

    static string GetSaveGamePath(GameType gameType, string id)
    {
      var safeFolder = Application.persistentDataPath;
      var hashedName = CommonGameStateSerializer.GetHashedUserName();
      // Result: "<persistentDataPath>/<encoded name>-<id>.txt", one file per user and save id.
      var path = System.IO.Path.Combine(safeFolder, hashedName + "-" + id + FileExtension);
      return path;
    }

    static string GetLogPath(GameType gameType, string id)
    {
      var safeFolder = Application.persistentDataPath;
      var hashedName = CommonGameStateSerializer.GetHashedUserName();
      var path = System.IO.Path.Combine(safeFolder, hashedName + "-" + id + "log.txt");
      return path;
    }

    static string GetGameTypePath(GameType gameType)
    {
      var path = gameType.ToString().ToLower();
      return path;
    }

    static byte[] GetScenarContents(string resourcePath)
    {
      TextAsset textAsset = Resources.Load<TextAsset>(resourcePath);
      return textAsset.bytes;
    }

    static void UpdateOrAddSaveGameInIndex(GameType gameType, CommonGameState gameState, SaveGameType type)
    {
      LoadSaveGameIndex((saveGames) =>
      {
        // Entries are matched by Id, so saving the same id again updates its entry instead of
        // adding a second one.
        var saveGameEntry = saveGames.SaveGameEntries.Find((entry) => entry.Id == gameState.Id);
        if (saveGameEntry == null)
        {
          // new entry!
          saveGameEntry = SaveGameEntry.CreateEmpty();
          saveGameEntry.SaveGameType = type;
          saveGameEntry.SaveGameInfo = SaveGameInfo.CreateEmpty();
          saveGameEntry.SaveGameInfo.CreateDate = DateTime.Now.Ticks;
          // Recorded only on creation, so an entry keeps the version number from its first save.
          saveGameEntry.VersionNumber = (long)ScenarioSetupCollection.Instance.SavegameVersionNumber;
          saveGames.SaveGameEntries.Add(saveGameEntry);
        }
        saveGameEntry.SaveGameInfo.SaveDate = DateTime.Now.Ticks;
        saveGameEntry.SaveGameInfo.PlayTime = gameState.GameStateInfo.PlayTime;
        saveGameEntry.Id = gameState.Id;
        SaveSaveGameIndex(saveGames);
      }
      );
    }

    static void RemoveSaveGameFromIndex(GameType gameType, string id)
    {
      LoadSaveGameIndex((saveGames) =>
      {
        var saveGameEntry = saveGames.SaveGameEntries.Find((entry) => entry.Id == id);
        // If no entry matches, Find returns null; Remove then finds nothing and leaves the list
        // unchanged.
        saveGames.SaveGameEntries.Remove(saveGameEntry);
        SaveSaveGameIndex(saveGames);
      }
      );
    }

    IEnumerator WaitForIsDone(WrappedIO io, Action onDone)
    {
      while (!io.IsDone)
      {
        // Waits one frame per check until the operation reports done.
        yield return 0;
      }

      if (onDone != null)
      {
        onDone();
      }
    }

    static CommonGameStateSerializer internalInstance;

    static CommonGameStateSerializer Instance
    {
      get
      {
        if (internalInstance == null)
        {
          // Made once and kept across scene loads by DontDestroyOnLoad; the DontSave hide flag
          // keeps the component out of saved scenes.
          var persistentGameObject = new GameObject("_CommonGameStateSerializer");
          DontDestroyOnLoad(persistentGameObject);
          internalInstance = persistentGameObject.AddComponent<CommonGameStateSerializer>();
          internalInstance.hideFlags = HideFlags.DontSave;
        }

        return internalInstance;
      }
    }

    #endregion
  }
}
