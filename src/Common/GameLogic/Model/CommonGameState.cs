/*
 * Holds the shared state of one match in either of two games: the turn context, the per-player
 * states, a random number state and an optional game-specific sub-state, all readable and writable
 * through a Thrift protocol. Network replay enters through ApplyHistory or ApplyMissedAction,
 * which sort incoming actions by UniqueId, apply each one not yet covered by the stored context,
 * and then swap in the caller's current context. Apply runs the mapped handler for an action and,
 * for a fixed set of dice and turn actions, advances the random state once more afterwards. The
 * RNG helpers rebuild a FastRandom from RandomNumberState and store its advanced state back, so
 * successive calls continue one sequence. Read rejects input that lacks any of the fields with ids
 * 1, 2, 4 and 5.
 */
#pragma warning disable 0219, 0162

using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class CommonGameState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    /// <summary>
    /// Set by the four-argument constructor and required by Read, but GetGameType does not consult
    /// it; it decides from which sub-state is non-null.
    /// </summary>
    public GameType GameType;
    /// <summary>
    /// Replaced as a whole object at the end of SetupNetworkGameState, so earlier references to the
    /// old context no longer match this field afterwards.
    /// </summary>
    public GameActionContextState ContextState;
    public List<CommonPlayerState> CommonPlayerStates;
    public string Id;
    /// <summary>
    /// Seed for every FastRandom built by WithRNG, DoRNG and CreateRNG; each of them, and StepRNG,
    /// reads it or writes it back.
    /// </summary>
    public RandomNumberState RandomNumberState;
    public bool? IsMultiplayerGame;
    public int? VersionNumber;
    public Cyrevio.GameLogic.Model.CyrevioGameState CyrevioGameState;
    public Rivals.GameLogic.Model.RivalsGameState RivalsGameState;
    public GameStateInfo GameStateInfo;
    public GameSceneSetup GameSceneSetup;
    public Dictionary<string, GameColor> ColorIdByPlayerId;

    /// <summary>
    /// The "undefined" default matters because GetHashCode calls Id.GetHashCode without a null
    /// check, and Write writes Id unconditionally.
    /// </summary>
    public CommonGameState() {
      this.Id = "undefined";
    }

    /// <summary>
    /// Runs the default constructor first, then overwrites Id, so a null id argument leaves Id
    /// null.
    /// </summary>
    public CommonGameState(GameType gameType, GameActionContextState contextState, List<CommonPlayerState> commonPlayerStates, string id) : this() {
      this.GameType = gameType;
      this.ContextState = contextState;
      this.CommonPlayerStates = commonPlayerStates;
      this.Id = id;
    }

    /// <summary>
    /// A null or empty list does nothing, and currentContext is then ignored; otherwise the
    /// networking singleton's HighestUniqueActionId becomes the context's NextUniqueId.
    /// </summary>
    public static void ApplyHistory (CommonGameState gameState, List<CommonGameActionState> actions, GameActionContextState currentContext) {
      if (actions != null && actions.Count > 0) {
        SetupNetworkGameState(gameState, actions, currentContext, Common.Net.CommonNetworking.Instance.MatchConnecting.HighestUniqueActionId);
      }
    }

    /// <summary>
    /// Unlike ApplyHistory there is no empty-list guard, so an empty list still swaps in
    /// currentContext and sets its NextUniqueId to uniqueId.
    /// </summary>
    public static void ApplyMissedAction (CommonGameState gameState, List<CommonGameActionState> actions, GameActionContextState currentContenxt, int uniqueId) {
      SetupNetworkGameState(gameState, actions, currentContenxt, uniqueId);
    }

    /// <summary>
    /// The handler runs before the extra RNG step, so it draws from the random state as it stood
    /// before this action's step.
    /// </summary>
    public void Apply(CommonGameActionState action) {
      Common.GameLogic.Actions.GameActionMapping.Mappings[action.CommonActionId].Apply(this, action);

      // Three Cyrevio and three Rivals action ids trigger one StepRNG each; every other action
      // leaves the random state to its handler.
      if (action.CommonActionId.Equals(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_EndTurn)) ||
          action.CommonActionId.Equals(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.Base_RollDice))||
          action.CommonActionId.Equals(CommonActionId.AsCyrevioId(Cyrevio.GameLogic.Model.CyrevioGameActionId.CaK_RollDice))||
          action.CommonActionId.Equals(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Base_RollDice))||
          action.CommonActionId.Equals(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.EOT_ProtectionAgainstActionCards))||
          action.CommonActionId.Equals(CommonActionId.AsRivalsId(Rivals.GameLogic.Model.RivalsGameActionId.Base_ActionCardBrigitta))) {
        this.StepRNG();
      }
    }

    /// <summary>
    /// Example: LastPlayedUniqueId 5, incoming ids 7, 4, 6, and the old context registers id 4.
    /// After sorting, 4 is applied because it is registered, 6 is applied because 6 &gt; 5 and
    /// raises the mark to 6, then 7 is applied and raises it to 7, so 7 is stored.
    /// </summary>
    private static void SetupNetworkGameState(CommonGameState gameState, List<CommonGameActionState> actions, GameActionContextState currentContext, int uniqueId) {

      // A null LastPlayedUniqueId counts as 0, so every action with a positive UniqueId is
      // applied.
      int lastProcessed = gameState.ContextState.LastPlayedUniqueId.GetValueOrDefault(0);

      // Holds the context as it was before replay, since ContextState is reassigned at the end and
      // the registration check must use the earlier one.
      GameActionContextState backupRegistered = gameState.ContextState;

      //sorts the actions for processing
      actions.Sort((a, b) => a.UniqueId.CompareTo(b.UniqueId));

      foreach (var action in actions) {
        // Because lastProcessed rises inside the loop, a second action with the same UniqueId is
        // skipped unless the old context registers that id.
        if (lastProcessed < action.UniqueId || backupRegistered.PlayerActions.Find(a => a.UniqueId == action.UniqueId) != null) {
          // Apply the action if it was not processed yet, or if it was registered but gamestate too old
          gameState.Apply(action);
          // These writes go to the ContextState in place during replay, which the assignment below
          // then replaces with currentContext.
          gameState.ContextState.LastPlayedActionId = action.CommonActionId;

          // Registered actions can have ids at or below the mark; this guard keeps reapplying them
          // from lowering lastProcessed.
          if (action.UniqueId > lastProcessed) {
            lastProcessed = action.UniqueId;
          }          
          
          // Write SocialLog Entry
          Common.Unity.UI.SocialLog.GameLog.Instance.AddEntryOnGameLog(action, gameState);
        }
      }

      gameState.ContextState.LastPlayedUniqueId = lastProcessed;
      gameState.ContextState = currentContext;
      // Sets NextUniqueId on the caller's context object itself, not on a copy made here.
      gameState.ContextState.NextUniqueId = uniqueId;
    }

    /// <summary>
    /// Cyrevio wins if both sub-states are set; with neither, as on a CreateEmpty instance, this
    /// throws.
    /// </summary>
    public GameType GetGameType() {
      if (this.CyrevioGameState != null) {
        return GameType.Cyrevio;
      } else if (this.RivalsGameState != null) {
        return GameType.Rivals;
      } else {
        throw new Exception("Unknown GameType!");
      }
    }

    /// <summary>
    /// Returns the cached value, which stays -1 until UpdateActivePlayerId has found a sub-state.
    /// </summary>
    public int GetActivePlayerIdOverall() {
      return this.activePlayerId;
    }

    /// <summary>
    /// Cache only: Write does not write it and Equals and GetHashCode ignore it.
    /// </summary>
    int activePlayerId = -1;
    /// <summary>
    /// Delegates to the game-specific match state; with no sub-state set, the previous value is
    /// kept.
    /// </summary>
    internal void UpdateActivePlayerId() {
      if (this.CyrevioGameState != null) {
        this.activePlayerId = this.CyrevioGameState.Match.GetActivePlayerIdOverall(this.CyrevioGameState);
      } else if (this.RivalsGameState != null) {
        this.activePlayerId = this.RivalsGameState.MatchState.GetActivePlayerIdOverall(this.RivalsGameState);
      }
    }

    /// <summary>
    /// If f throws, the advanced state is never stored back, so RandomNumberState stays as before
    /// the call.
    /// </summary>
    public T WithRNG<T> (Func<Cyrevio.GameLogic.Utilities.FastRandom, T> f) {
      var fr = new Cyrevio.GameLogic.Utilities.FastRandom(this.RandomNumberState);
      var t = f(fr);
      this.RandomNumberState = fr.AsState();
      return t;
    }

    /// <summary>
    /// Same as WithRNG for callbacks with no result: draws made inside f advance the stored state.
    /// </summary>
    public void DoRNG (Action<Cyrevio.GameLogic.Utilities.FastRandom> f) {
      var fr = new Cyrevio.GameLogic.Utilities.FastRandom(this.RandomNumberState);
      f(fr);
      this.RandomNumberState = fr.AsState();
    }

    /// <summary>
    /// Draws four values from a generator seeded by the current state and seeds a new generator
    /// with them, adding variant to the fourth. RandomNumberState is not changed, so two calls with
    /// the same variant return generators with identical sequences, while variant 1 instead of 0
    /// gives a fourth seed one larger.
    /// </summary>
    public Cyrevio.GameLogic.Utilities.FastRandom CreateRNG (int variant = 0) {
      var fr = new Cyrevio.GameLogic.Utilities.FastRandom(this.RandomNumberState);
      return new Cyrevio.GameLogic.Utilities.FastRandom(
        fr.NextUInt(),
        fr.NextUInt(),
        fr.NextUInt(),
        fr.NextUInt() + (uint)variant);
    }

    /// <summary>
    /// Replaces the state with the seed of the variant-0 derived generator, moving it on by a
    /// deterministic step that depends only on the current state.
    /// </summary>
    private void StepRNG () {
      this.RandomNumberState = this.CreateRNG().AsState();
    }

    /// <summary>
    /// Creates a new game state with no persitent data set to simulate actions for validation in a different game state 
    /// </summary>
    public static CommonGameState CreateEmpty() {
      // Only ContextState and an empty player list are set; Id stays "undefined",
      // RandomNumberState and both sub-states stay null, so GetGameType throws on this instance.
      return new CommonGameState() {
        ContextState = GameActionContextState.CreateEmpty(),
        CommonPlayerStates = new List<CommonPlayerState>(),
      };
    }

    public CommonGameState Copy() {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy but passes memoryConsumption to Serializer.Clone by reference, so the caller's
    /// variable can be updated there.
    /// </summary>
    public CommonGameState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fields are read until a Stop marker; a known id with an unexpected wire type is skipped, as
    /// is any unknown id. Optional fields absent from the input keep whatever value this instance
    /// already had.
    /// </summary>
    public void Read (TProtocol iprot) {
      bool isset_gameType = false;
      bool isset_contextState = false;
      bool isset_commonPlayerStates = false;
      bool isset_id = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              GameType = (GameType)iprot.ReadI32();
              isset_gameType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              ContextState = new GameActionContextState();
              ContextState.Read(iprot);
              isset_contextState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // A fresh list replaces any existing one, so players are not appended to earlier
          // contents.
          case 4:
            if (field.Type == TType.List) {
              {
                CommonPlayerStates = new List<CommonPlayerState>();
                TList _list112 = iprot.ReadListBegin();
                for( int _i113 = 0; _i113 < _list112.Count; ++_i113)
                {
                  CommonPlayerState _elem114 = new CommonPlayerState();
                  _elem114.Read(iprot);
                  CommonPlayerStates.Add(_elem114);
                }
                iprot.ReadListEnd();
              }
              isset_commonPlayerStates = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              RandomNumberState = new RandomNumberState();
              RandomNumberState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Bool) {
              IsMultiplayerGame = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              VersionNumber = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              CyrevioGameState = new Cyrevio.GameLogic.Model.CyrevioGameState();
              CyrevioGameState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Struct) {
              RivalsGameState = new Rivals.GameLogic.Model.RivalsGameState();
              RivalsGameState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 100:
            if (field.Type == TType.Struct) {
              GameStateInfo = new GameStateInfo();
              GameStateInfo.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 101:
            if (field.Type == TType.Struct) {
              GameSceneSetup = new GameSceneSetup();
              GameSceneSetup.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 110:
            if (field.Type == TType.Map) {
              {
                ColorIdByPlayerId = new Dictionary<string, GameColor>();
                TMap _map115 = iprot.ReadMapBegin();
                for( int _i116 = 0; _i116 < _map115.Count; ++_i116)
                {
                  string _key117;
                  GameColor _val118 = new GameColor();
                  _key117 = iprot.ReadString();
                  _val118 = (GameColor)iprot.ReadI32();
                  // The indexer is used, so a repeated key keeps the last value read instead of
                  // throwing.
                  ColorIdByPlayerId[_key117] = _val118;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run after ReadStructEnd, so the whole struct is consumed before a missing
      // required field raises INVALID_DATA.
      if (!isset_gameType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_contextState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_commonPlayerStates)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// The four required fields are always written; optional ones only when non-null, so a reader
    /// sees them as absent and keeps its own values.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CommonGameState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "gameType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)GameType);
      oprot.WriteFieldEnd();
      field.Name = "contextState";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      ContextState.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "commonPlayerStates";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, CommonPlayerStates.Count));
        foreach (CommonPlayerState _iter119 in CommonPlayerStates)        {
          _iter119.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      if (RandomNumberState != null) {
        field.Name = "randomNumberState";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        RandomNumberState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (IsMultiplayerGame != null) {
        field.Name = "isMultiplayerGame";
        field.Type = TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool((bool)IsMultiplayerGame);
        oprot.WriteFieldEnd();
      }
      if (VersionNumber != null) {
        field.Name = "versionNumber";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)VersionNumber);
        oprot.WriteFieldEnd();
      }
      if (CyrevioGameState != null) {
        field.Name = "cyrevioGameState";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        CyrevioGameState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (RivalsGameState != null) {
        field.Name = "rivalsGameState";
        field.Type = TType.Struct;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        RivalsGameState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GameStateInfo != null) {
        field.Name = "gameStateInfo";
        field.Type = TType.Struct;
        field.ID = 100;
        oprot.WriteFieldBegin(field);
        GameStateInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (GameSceneSetup != null) {
        field.Name = "gameSceneSetup";
        field.Type = TType.Struct;
        field.ID = 101;
        oprot.WriteFieldBegin(field);
        GameSceneSetup.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ColorIdByPlayerId != null) {
        field.Name = "colorIdByPlayerId";
        field.Type = TType.Map;
        field.ID = 110;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.String, TType.I32, ColorIdByPlayerId.Count));
          // Entries are written in the dictionary's enumeration order, and Read accepts any order.
          foreach (string _iter120 in ColorIdByPlayerId.Keys)          {
            oprot.WriteString(_iter120);
            oprot.WriteI32((int)ColorIdByPlayerId[_iter120]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares every serialized field; the two collections go through TCollections.Equals, and the
    /// cached active player id plays no part.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as CommonGameState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(this.GameType, other.GameType)
        && System.Object.Equals(this.ContextState, other.ContextState)
        && TCollections.Equals(this.CommonPlayerStates, other.CommonPlayerStates)
        && System.Object.Equals(this.Id, other.Id)
        && System.Object.Equals(this.RandomNumberState, other.RandomNumberState)
        && System.Object.Equals(this.IsMultiplayerGame, other.IsMultiplayerGame)
        && System.Object.Equals(this.VersionNumber, other.VersionNumber)
        && System.Object.Equals(this.CyrevioGameState, other.CyrevioGameState)
        && System.Object.Equals(this.RivalsGameState, other.RivalsGameState)
        && System.Object.Equals(this.GameStateInfo, other.GameStateInfo)
        && System.Object.Equals(this.GameSceneSetup, other.GameSceneSetup)
        && TCollections.Equals(this.ColorIdByPlayerId, other.ColorIdByPlayerId);
    }

    /// <summary>
    /// Combines fields by multiplying by 397 and XOR-ing; unchecked lets the product wrap instead
    /// of throwing on overflow. ContextState and Id are dereferenced without null checks, unlike
    /// the optional fields.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (this.GameType.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.ContextState.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(this.CommonPlayerStates));
        hashcode = (hashcode * 397) ^ (this.Id.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.RandomNumberState == null ? 0 : this.RandomNumberState.GetHashCode());
        hashcode = (hashcode * 397) ^ (IsMultiplayerGame == null ? 0 : IsMultiplayerGame.GetHashCode());
        hashcode = (hashcode * 397) ^ (VersionNumber == null ? 0 : VersionNumber.GetHashCode());
        hashcode = (hashcode * 397) ^ (CyrevioGameState == null ? 0 : CyrevioGameState.GetHashCode());
        hashcode = (hashcode * 397) ^ (RivalsGameState == null ? 0 : RivalsGameState.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.GameStateInfo == null ? 0 : this.GameStateInfo.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.GameSceneSetup == null ? 0 : this.GameSceneSetup.GetHashCode());
        hashcode = (hashcode * 397) ^ (ColorIdByPlayerId == null ? 0 : TCollections.GetHashCode(this.ColorIdByPlayerId));
      }
      return hashcode;
    }

    /// <summary>
    /// Optional fields appear only when set; the list and dictionary are appended through their own
    /// ToString.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("CommonGameState(");
      __sb.Append(", GameType: ");
      __sb.Append(this.GameType);
      __sb.Append(", ContextState: ");
      __sb.Append(this.ContextState);
      __sb.Append(", CommonPlayerStates: ");
      __sb.Append(this.CommonPlayerStates);
      __sb.Append(", Id: ");
      __sb.Append(this.Id);
      if (RandomNumberState != null) {
        __sb.Append(", RandomNumberState: ");
        __sb.Append(this.RandomNumberState == null ? "<null>" : this.RandomNumberState.ToString());
      }
      if (IsMultiplayerGame != null) {
        __sb.Append(", IsMultiplayerGame: ");
        __sb.Append(IsMultiplayerGame);
      }
      if (VersionNumber != null) {
        __sb.Append(", VersionNumber: ");
        __sb.Append(VersionNumber);
      }
      if (CyrevioGameState != null) {
        __sb.Append(", CyrevioGameState: ");
        __sb.Append(this.CyrevioGameState == null ? "<null>" : this.CyrevioGameState.ToString());
      }
      if (RivalsGameState != null) {
        __sb.Append(", RivalsGameState: ");
        __sb.Append(this.RivalsGameState == null ? "<null>" : this.RivalsGameState.ToString());
      }
      if (GameStateInfo != null) {
        __sb.Append(", GameStateInfo: ");
        __sb.Append(this.GameStateInfo);
      }
      if (GameSceneSetup != null) {
        __sb.Append(", GameSceneSetup: ");
        __sb.Append(this.GameSceneSetup);
      }
      if (ColorIdByPlayerId != null) {
        __sb.Append(", ColorIdByPlayerId: ");
        __sb.Append(this.ColorIdByPlayerId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
