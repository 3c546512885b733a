/*
 * Holds the match-wide counters of a Rivals game (turn, start player, start-phase turn, die
 * results, victory target, mode and theme sets) and works out from them who acts now.
 * GetActivePlayerIdOverall checks whether TurnNumber has reached 0 and then uses either the
 * start-phase formula or the regular-turn formula. Both formulas rotate from StartPlayerId modulo
 * the player count in RivalsGameState. Read and Write exchange the state through a Thrift protocol
 * by field IDs 1 to 8; IDs 1, 2, 3 and 5 are required, and the others are sent only when non-null.
 * Equals, GetHashCode and ToString cover the same eight fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Rivals.GameLogic.Model
{
  /// <summary>
  /// A RivalsMatchState represents the overall state of the match.
  /// This complements the more fine grained state stored in the
  /// RivalsGameState (hands, principality states, action context, ...)
  /// </summary>
  [Serializable]
  public class RivalsMatchState : TAbstractBase, TBase
  {

    /// <summary>
    /// The current turn, starting with 0 for the first (start) turn.
    /// The actual player on turn is determined by the combination of this field
    /// and the startPlayerId.
    /// </summary>
    public int TurnNumber;

    /// <summary>
    /// The playerId of the player who has the start action card. That means
    /// that he has the second action in the game set-up.
    /// The second player is to discard initial cards based on the first player's erected start buildings.
    /// </summary>
    public int StartPlayerId;

    /// <summary>
    /// The start phase consists of StartPhaseTurnNumber +1 turns. 0 means there is one start phase turn,
    /// 1 means there are two, and so on.
    /// During the start phase, startPlayerId determines who is to turn first.
    /// </summary>
    public int StartPhaseTurnNumber;

    /// <summary>
    /// The current result value of the die (produce/trigger), if any.
    /// </summary>
    public int? DieProduction;

    /// <summary>
    /// Target score for the match; the parameterless constructor sets it to 7, and Read requires it
    /// as field ID 5.
    /// </summary>
    public int RequiredVictoryPoints;

    /// <summary>
    /// Is intended to be produced after the die roll for determining traders for dark and farmers for bright
    /// </summary>
    public int? DieEvent;

    /// <summary>
    /// This is actually only set on server-side and should be identical to the Game Mode set on the client. 
    /// As the map is built on the client we need this information as blind trust to ensure everything matches up as required and don't break thebgame
    /// </summary>
    public RivalsGameMode? GameMode;

    /// <summary>
    /// Theme sets in play; when null, Write leaves out field 8, and Read replaces the list with a
    /// fresh one only when field 8 arrives as a list.
    /// </summary>
    public List<RivalsThemeSetTypes> ThemeSetList;
    /// <summary>
    /// A TurnNumber of -1 marks a match whose regular turns have not begun, so IsGameStarted stays
    /// false until the value is raised to 0; the nullable fields and ThemeSetList start as null.
    /// </summary>
    public RivalsMatchState() {
      this.TurnNumber = -1;
      this.StartPlayerId = 0;
      this.StartPhaseTurnNumber = 0;
      this.RequiredVictoryPoints = 7;
    }

    /// <summary>
    /// Chains to the parameterless constructor first and then overwrites all four required values,
    /// so the die results, GameMode and ThemeSetList stay null.
    /// </summary>
    public RivalsMatchState(int turnNumber, int startPlayerId, int startPhaseTurnNumber, int requiredVictoryPoints) : this() {
      this.TurnNumber = turnNumber;
      this.StartPlayerId = startPlayerId;
      this.StartPhaseTurnNumber = startPhaseTurnNumber;
      this.RequiredVictoryPoints = requiredVictoryPoints;
    }

    /// <summary>
    /// True once TurnNumber is 0 or more; the default of -1 keeps the match in its start phase.
    /// </summary>
    public bool IsGameStarted
    {
        get
        {
            return TurnNumber >= 0;
        }
    }

    public int GetActivePlayerIdOverall(RivalsGameState gameState)
    {
        // Before the regular turns begin, the start-phase counter decides who acts. Without this
        // branch, the default TurnNumber of -1 with StartPlayerId 0 in a two-player game would
        // give (-1 + 0) % 2 = -1, because the C# remainder keeps the sign of the dividend.
        if (!IsGameStarted)
        {
            return GetActiveStartPlayerId(gameState);
        }
        else
        {
            return GetActivePlayerId(gameState);
        }
    }

    public int GetActivePlayerId(RivalsGameState gameState)
    {
        // Rotates from the start player by the turn count; with two players and StartPlayerId 1,
        // turn 0 gives 1, turn 1 gives 0 and turn 2 gives 1. An empty PlayerState list makes the
        // modulo throw DivideByZeroException.
        return (TurnNumber + StartPlayerId) % gameState.PlayerState.Count;
    }

    /// <summary>
    /// Treats the seats as 0 and 1: an active id of 0 yields 1, and any other active id yields 0.
    /// </summary>
    public int GetInactivePlayerId(RivalsGameState gameState)
    {
        if (GetActivePlayerId(gameState) == 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public int GetActiveStartPlayerId(RivalsGameState gameState)
    {
        // Same rotation as GetActivePlayerId but driven by StartPhaseTurnNumber; with two players
        // and StartPlayerId 1, start-phase turn 0 gives 1 and turn 1 gives 0, so the start player
        // acts first.
        return (StartPhaseTurnNumber + StartPlayerId) % gameState.PlayerState.Count;
    }
  
  public static RivalsMatchState CreateEmpty()
  {
    var result = new RivalsMatchState();
    return result;
  }

    public RivalsMatchState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// The caller's counter is passed by reference to the clone helper, so any change the helper
    /// makes is visible to the caller.
    /// </summary>
    public RivalsMatchState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fields are matched by ID, not by their order in the stream, and an unknown ID or a known ID
    /// with an unexpected wire type is skipped. Fields missing from the stream keep the values this
    /// instance already had. The four required fields are checked only after the Stop marker has
    /// been read.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_turnNumber = false;
      bool isset_startPlayerId = false;
      bool isset_startPhaseTurnNumber = false;
      bool isset_requiredVictoryPoints = false;
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              TurnNumber = iprot.ReadI32();
              isset_turnNumber = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              StartPlayerId = iprot.ReadI32();
              isset_startPlayerId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              StartPhaseTurnNumber = iprot.ReadI32();
              isset_startPhaseTurnNumber = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              DieProduction = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RequiredVictoryPoints = iprot.ReadI32();
              isset_requiredVictoryPoints = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              DieEvent = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              GameMode = (RivalsGameMode)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so elements never pile onto an existing
                // list; the header count decides how many 32-bit integers are read and cast to the
                // enum.
                ThemeSetList = new List<RivalsThemeSetTypes>();
                TList themeSetListHeader = iprot.ReadListBegin();
                for( int index = 0; index < themeSetListHeader.Count; ++index)
                {
                  RivalsThemeSetTypes themeSet;
                  themeSet = (RivalsThemeSetTypes)iprot.ReadI32();
                  ThemeSetList.Add(themeSet);
                }
                iprot.ReadListEnd();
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
      // A required field that was absent, or that was skipped because its wire type was not I32,
      // fails the whole read with INVALID_DATA, even though fields read earlier have already been
      // assigned.
      if (!isset_turnNumber)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_startPlayerId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_startPhaseTurnNumber)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredVictoryPoints)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Emits fields in ID order and reuses one TField object, resetting its name, type and ID
    /// before each field. Required fields are always written. DieProduction, DieEvent, GameMode and
    /// ThemeSetList are written only when non-null, which matches how Read treats them as optional.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsMatchState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "turnNumber";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TurnNumber);
      oprot.WriteFieldEnd();
      field.Name = "startPlayerId";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartPlayerId);
      oprot.WriteFieldEnd();
      field.Name = "startPhaseTurnNumber";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartPhaseTurnNumber);
      oprot.WriteFieldEnd();
      if (DieProduction != null) {
        field.Name = "dieProduction";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DieProduction.Value);
        oprot.WriteFieldEnd();
      }
      field.Name = "requiredVictoryPoints";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RequiredVictoryPoints);
      oprot.WriteFieldEnd();
      if (DieEvent != null) {
        field.Name = "dieEvent";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DieEvent.Value);
        oprot.WriteFieldEnd();
      }
      if (GameMode != null) {
        field.Name = "gameMode";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)GameMode);
        oprot.WriteFieldEnd();
      }
      if (ThemeSetList != null) {
        field.Name = "themeSetList";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The list header records element type I32 and the element count, which Read uses to
          // know how many integers follow.
          oprot.WriteListBegin(new TList(TType.I32, ThemeSetList.Count));
          foreach (RivalsThemeSetTypes themeSet in ThemeSetList)
          {
            oprot.WriteI32((int)themeSet);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends the field loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsMatchState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Nullable fields compare equal when both are null, and ThemeSetList is compared element by
      // element through TCollections.Equals rather than by reference.
      return System.Object.Equals(TurnNumber, other.TurnNumber)
        && System.Object.Equals(StartPlayerId, other.StartPlayerId)
        && System.Object.Equals(StartPhaseTurnNumber, other.StartPhaseTurnNumber)
        && System.Object.Equals(DieProduction, other.DieProduction)
        && System.Object.Equals(RequiredVictoryPoints, other.RequiredVictoryPoints)
        && System.Object.Equals(DieEvent, other.DieEvent)
        && System.Object.Equals(GameMode, other.GameMode)
        && TCollections.Equals(ThemeSetList, other.ThemeSetList);
    }

    /// <summary>
    /// Folds the fields in a fixed order with multiplier 397; unchecked lets the products wrap on
    /// overflow instead of throwing, and a null nullable field contributes 0.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TurnNumber.GetHashCode();
        hashcode = (hashcode * 397) ^ StartPlayerId.GetHashCode();
        hashcode = (hashcode * 397) ^ StartPhaseTurnNumber.GetHashCode();
        hashcode = (hashcode * 397) ^ (DieProduction.GetHashCode());
        hashcode = (hashcode * 397) ^ RequiredVictoryPoints.GetHashCode();
        hashcode = (hashcode * 397) ^ (DieEvent.GetHashCode());
        hashcode = (hashcode * 397) ^ (GameMode.GetHashCode());
        hashcode = (hashcode * 397) ^ ((ThemeSetList == null) ? 0 : TCollections.GetHashCode(ThemeSetList));
      }
      return hashcode;
    }

    /// <summary>
    /// Always prints the three leading integers and RequiredVictoryPoints, and appends each
    /// optional field only when it is non-null.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RivalsMatchState(");
      __sb.Append(", TurnNumber: ");
      __sb.Append(TurnNumber);
      __sb.Append(", StartPlayerId: ");
      __sb.Append(StartPlayerId);
      __sb.Append(", StartPhaseTurnNumber: ");
      __sb.Append(StartPhaseTurnNumber);
      if (DieProduction != null) {
        __sb.Append(", DieProduction: ");
        __sb.Append(DieProduction);
      }
      __sb.Append(", RequiredVictoryPoints: ");
      __sb.Append(RequiredVictoryPoints);
      if (DieEvent != null) {
        __sb.Append(", DieEvent: ");
        __sb.Append(DieEvent);
      }
      if (GameMode != null) {
        __sb.Append(", GameMode: ");
        __sb.Append(GameMode);
      }
      if (ThemeSetList != null) {
        __sb.Append(", ThemeSetList: ");
        __sb.Append(ThemeSetList);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
