/*
 * Holds one complete game snapshot as a Thrift struct and converts it to and from a Thrift
 * protocol stream. Read and Write use the same field IDs: 1, 2, 3, 7 and 9 are required, and 4, 5,
 * 6, 10, 11 and 12 are optional and written only when non-null. CreateEmpty and the five-argument
 * constructor fill the required members that Write dereferences without a null check. Copy and
 * CopyMeasured hand the instance to Serializer.Clone, and Equals, GetHashCode and ToString walk
 * the same eleven members in ID order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Root game-state record whose public fields map one-to-one onto Thrift field IDs; Read rejects
  /// a stream missing any of Match, Board, Player, IntermediateState or StaticState.
  /// </summary>
  [Serializable]
  public class CyrevioGameState : TAbstractBase, TBase
  {
    /// <summary>
    /// Required, Thrift field 1; Write calls Match.Write with no null check.
    /// </summary>
    public MatchState Match;

    public BoardState Board;

    /// <summary>
    /// Required list, field 3, written with a count prefix followed by each element's struct in
    /// list order.
    /// </summary>
    public List<CyrevioPlayerState> Player;

    /// <summary>
    /// Optional, field 4; left null when absent from the stream and then omitted on write.
    /// </summary>
    public DevelopmentCardDefinition DevCardStack;

    /// <summary>
    /// Optional map, field 5, sent as pairs of I32 values with the enum key cast to its integer
    /// value.
    /// </summary>
    public Dictionary<CityImprovementType, int> MetropolsOwner;

    public ProgressCardStacks ProgressCardStacks;

    public CyrevioIntermediateState IntermediateState;

    public CyrevioStaticState StaticState;

    public CyrevioStatisticState StatisticState;

    /// <summary>
    /// Optional list, field 11, encoded the same way as Player.
    /// </summary>
    public List<DiceValue> DiceStack;

    public AIOptionState AiOptionState;

    public CyrevioGameState() {
    }

    /// <summary>
    /// Sets only the five members that Read requires and Write dereferences unconditionally; the
    /// optional members stay null, so Write omits them.
    /// </summary>
    public CyrevioGameState(MatchState match, BoardState board, List<CyrevioPlayerState> player, CyrevioIntermediateState intermediateState, CyrevioStaticState staticState) : this() {
      this.Match = match;
      this.Board = board;
      this.Player = player;
      this.IntermediateState = intermediateState;
      this.StaticState = staticState;
    }

    /// <summary>
    /// Builds each required member through its own CreateEmpty, so the result can be passed
    /// straight to Write without a null reference; all optional members remain null.
    /// </summary>
    public static CyrevioGameState CreateEmpty() {
      return new CyrevioGameState() {
        Match = MatchState.CreateEmpty(),
        Board = BoardState.CreateEmpty(),
        Player = new List<CyrevioPlayerState>(),
        IntermediateState = CyrevioIntermediateState.CreateEmpty(),
        StaticState = CyrevioStaticState.CreateEmpty()
      };
    }

    /// <summary>
    /// Delegates to Serializer.Clone and returns its result as the copy.
    /// </summary>
    public CyrevioGameState Copy() {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy, but passes memoryConsumption by reference so Serializer.Clone can update the
    /// caller's counter.
    /// </summary>
    public CyrevioGameState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until a Stop marker, dispatching on field ID, and then checks that every
    /// required field arrived; the isset flags exist only for that final check.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_match = false;
      bool isset_board = false;
      bool isset_player = false;
      bool isset_intermediateState = false;
      bool isset_staticState = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Fields may arrive in any order, so the loop relies on the ID, not the position; the Stop
        // marker written by Write ends the loop.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A field whose ID matches but whose wire type differs is skipped, and its isset flag
            // stays false, so a required field sent with the wrong type still ends in
            // INVALID_DATA.
            if (field.Type == TType.Struct) {
              Match = new MatchState();
              Match.Read(iprot);
              isset_match = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              Board = new BoardState();
              Board.Read(iprot);
              isset_board = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                Player = new List<CyrevioPlayerState>();
                // The list header supplies the element count; for example, a count of 4 reads
                // exactly four player structs before ReadListEnd.
                TList _list52 = iprot.ReadListBegin();
                for( int _i53 = 0; _i53 < _list52.Count; ++_i53)
                {
                  CyrevioPlayerState _elem54;
                  _elem54 = new CyrevioPlayerState();
                  _elem54.Read(iprot);
                  Player.Add(_elem54);
                }
                iprot.ReadListEnd();
              }
              isset_player = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              DevCardStack = new DevelopmentCardDefinition();
              DevCardStack.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                MetropolsOwner = new Dictionary<CityImprovementType, int>();
                TMap _map55 = iprot.ReadMapBegin();
                for( int _i56 = 0; _i56 < _map55.Count; ++_i56)
                {
                  CityImprovementType _key57;
                  int _val58;
                  // Keys arrive as raw I32 values and are cast to the enum without a range check;
                  // a repeated key overwrites the earlier value through the indexer instead of
                  // throwing.
                  _key57 = (CityImprovementType)iprot.ReadI32();
                  _val58 = iprot.ReadI32();
                  MetropolsOwner[_key57] = _val58;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              ProgressCardStacks = new ProgressCardStacks();
              ProgressCardStacks.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              IntermediateState = new CyrevioIntermediateState();
              IntermediateState.Read(iprot);
              isset_intermediateState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              StaticState = new CyrevioStaticState();
              StaticState.Read(iprot);
              isset_staticState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              StatisticState = new CyrevioStatisticState();
              StatisticState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                DiceStack = new List<DiceValue>();
                TList _list59 = iprot.ReadListBegin();
                for( int _i60 = 0; _i60 < _list59.Count; ++_i60)
                {
                  DiceValue _elem61;
                  _elem61 = new DiceValue();
                  _elem61.Read(iprot);
                  DiceStack.Add(_elem61);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Struct) {
              AiOptionState = new AIOptionState();
              AiOptionState.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Any unrecognised ID, including ones from newer writers, is skipped by type, so its
          // value is consumed and the stream stays aligned.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks run only after ReadStructEnd, so a missing required field is reported after the
      // whole struct has been consumed.
      if (!isset_match)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_board)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_player)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_intermediateState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_staticState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes the fields in ascending ID order with one reused TField; Name, Type and ID are reset
    /// before each WriteFieldBegin so no value leaks into the next field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioGameState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "match";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Match.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "board";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Board.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "player";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The declared element type is Struct, matching the TType.Struct check that Read's element
        // loop depends on.
        oprot.WriteListBegin(new TList(TType.Struct, Player.Count));
        foreach (CyrevioPlayerState _iter62 in Player)
        {
          _iter62.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // Optional members are written only when non-null, which is why Read leaves them null when
      // the ID never appears.
      if (DevCardStack != null) {
        field.Name = "devCardStack";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        DevCardStack.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (MetropolsOwner != null) {
        field.Name = "metropolsOwner";
        field.Type = TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          // The header declares both key and value as I32 with the current entry count, and each
          // key is written as its integer value followed by its mapped value.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, MetropolsOwner.Count));
          foreach (CityImprovementType _iter63 in MetropolsOwner.Keys)
          {
            oprot.WriteI32((int)_iter63);
            oprot.WriteI32(MetropolsOwner[_iter63]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ProgressCardStacks != null) {
        field.Name = "progressCardStacks";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        ProgressCardStacks.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Fields 7 and 9 are written unconditionally, like 1 to 3; a null IntermediateState or
      // StaticState throws here.
      field.Name = "intermediateState";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      IntermediateState.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "staticState";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      StaticState.Write(oprot);
      oprot.WriteFieldEnd();
      if (StatisticState != null) {
        field.Name = "statisticState";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        StatisticState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (DiceStack != null) {
        field.Name = "diceStack";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, DiceStack.Count));
          foreach (DiceValue _iter64 in DiceStack)
          {
            _iter64.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AiOptionState != null) {
        field.Name = "aiOptionState";
        field.Type = TType.Struct;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        AiOptionState.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends Read's field loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares member by member, treating two nulls as equal; the collection members go through
    /// TCollections.Equals rather than reference equality.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as CyrevioGameState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((Match == null) ? (other.Match == null) : Match.Equals(other.Match))
        && ((Board == null) ? (other.Board == null) : Board.Equals(other.Board))
        && TCollections.Equals(Player, other.Player)
        && ((DevCardStack == null) ? (other.DevCardStack == null) : DevCardStack.Equals(other.DevCardStack))
        && TCollections.Equals(MetropolsOwner, other.MetropolsOwner)
        && ((ProgressCardStacks == null) ? (other.ProgressCardStacks == null) : ProgressCardStacks.Equals(other.ProgressCardStacks))
        && ((IntermediateState == null) ? (other.IntermediateState == null) : IntermediateState.Equals(other.IntermediateState))
        && ((StaticState == null) ? (other.StaticState == null) : StaticState.Equals(other.StaticState))
        && ((StatisticState == null) ? (other.StatisticState == null) : StatisticState.Equals(other.StatisticState))
        && TCollections.Equals(DiceStack, other.DiceStack)
        && ((AiOptionState == null) ? (other.AiOptionState == null) : AiOptionState.Equals(other.AiOptionState));
    }

    /// <summary>
    /// Folds each member into the running value by multiplying by 397 and XOR-ing in the member's
    /// hash; unchecked lets the multiplication wrap instead of throwing on overflow.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the first step leaves exactly Match's hash; the next step gives that
        // value times 397, XOR Board's hash, and so on down the list.
        hashcode = (hashcode * 397) ^ (Match.GetHashCode());
        hashcode = (hashcode * 397) ^ (Board.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Player));
        // Optional members contribute 0 when null, whereas the required members above and below
        // are hashed without a null check.
        hashcode = (hashcode * 397) ^ ((DevCardStack == null) ? 0 : DevCardStack.GetHashCode());
        hashcode = (hashcode * 397) ^ ((MetropolsOwner == null) ? 0 : TCollections.GetHashCode(MetropolsOwner));
        hashcode = (hashcode * 397) ^ ((ProgressCardStacks == null) ? 0 : ProgressCardStacks.GetHashCode());
        hashcode = (hashcode * 397) ^ (IntermediateState.GetHashCode());
        hashcode = (hashcode * 397) ^ (StaticState.GetHashCode());
        hashcode = (hashcode * 397) ^ ((StatisticState == null) ? 0 : StatisticState.GetHashCode());
        hashcode = (hashcode * 397) ^ ((DiceStack == null) ? 0 : TCollections.GetHashCode(DiceStack));
        hashcode = (hashcode * 397) ^ ((AiOptionState == null) ? 0 : AiOptionState.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Builds a debug string of the members in ID order and leaves out optional members that are
    /// null.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("CyrevioGameState(");
      __sb.Append(", Match: ");
      __sb.Append(Match== null ? "<null>" : Match.ToString());
      __sb.Append(", Board: ");
      __sb.Append(Board== null ? "<null>" : Board.ToString());
      __sb.Append(", Player: ");
      // Collections are appended through StringBuilder.Append(object), so their own ToString
      // output is used rather than a listing of their elements.
      __sb.Append(Player);
      if (DevCardStack != null) {
        __sb.Append(", DevCardStack: ");
        __sb.Append(DevCardStack== null ? "<null>" : DevCardStack.ToString());
      }
      if (MetropolsOwner != null) {
        __sb.Append(", MetropolsOwner: ");
        __sb.Append(MetropolsOwner);
      }
      if (ProgressCardStacks != null) {
        __sb.Append(", ProgressCardStacks: ");
        __sb.Append(ProgressCardStacks== null ? "<null>" : ProgressCardStacks.ToString());
      }
      // Required members are always printed, while optional ones appear only inside the null
      // checks around them.
      __sb.Append(", IntermediateState: ");
      __sb.Append(IntermediateState);
      __sb.Append(", StaticState: ");
      __sb.Append(StaticState);
      if (StatisticState != null) {
        __sb.Append(", StatisticState: ");
        __sb.Append(StatisticState);
      }
      if (DiceStack != null) {
        __sb.Append(", DiceStack: ");
        __sb.Append(DiceStack);
      }
      if (AiOptionState != null) {
        __sb.Append(", AiOptionState: ");
        __sb.Append(AiOptionState);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
