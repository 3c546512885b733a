/*
 * Records the outcome of a barbarian arrival: a required defeated flag, an optional list of player
 * ints and an optional int, together with their Thrift encoding. Read requires field 1 and throws
 * without it, while fields 2 and 3 stay null when absent. Write always sends field 1 and skips the
 * others while they are null. A null list and an empty list therefore stay distinct: null is
 * omitted, and an empty list is sent with count 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class BarbarArrivedResult : TAbstractBase, TBase
  {
    public bool BarbariansAreDefeated;
    public List<int> AffectedPlayers;
    public int? IndexOfLastChoosingPlayer;

    public BarbarArrivedResult() {
    }

    /// <summary>
    /// Sets only the required field; the list and index stay null.
    /// </summary>
    public BarbarArrivedResult(bool barbariansAreDefeated) : this() {
      this.BarbariansAreDefeated = barbariansAreDefeated;
    }

    public static BarbarArrivedResult CreateEmpty() {
      BarbarArrivedResult ret = new BarbarArrivedResult();
      return ret;
    }

    public BarbarArrivedResult Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public BarbarArrivedResult CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // A bool has no null, so this flag is how a missing field 1 is detected.
      bool isset_barbariansAreDefeated = false;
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
            if (field.Type == TType.Bool) {
              BarbariansAreDefeated = iprot.ReadBool();
              isset_barbariansAreDefeated = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // Each read allocates a new list, replacing any earlier one rather than appending
                // to it.
                AffectedPlayers = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // Reads exactly the count announced by the list header, each element as an I32.
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  AffectedPlayers.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // Assigning the int makes the nullable present, so a field 3 of value 0 differs from
              // an absent one.
              IndexOfLastChoosingPlayer = iprot.ReadI32();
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
      // Fields 2 and 3 may be missing; only the defeated flag is mandatory.
      if (!isset_barbariansAreDefeated)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("BarbarArrivedResult");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "barbariansAreDefeated";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Sent even when false, so a reader always finds field 1.
      oprot.WriteBool(BarbariansAreDefeated);
      oprot.WriteFieldEnd();
      if (AffectedPlayers != null) {
        field.Name = "affectedPlayers";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          // The header carries element type and count; for example, players [0, 2] are written as
          // I32 × 2, then 0 and 2.
          oprot.WriteListBegin(new TList(TType.I32, AffectedPlayers.Count));
          foreach (int _iter2 in AffectedPlayers)
          {
            oprot.WriteI32(_iter2);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (IndexOfLastChoosingPlayer != null) {
        field.Name = "indexOfLastChoosingPlayer";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(IndexOfLastChoosingPlayer.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as BarbarArrivedResult;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Lists compare by content through TCollections, not by reference; the nullable int compares
      // by value, and two nulls are equal.
      return System.Object.Equals(BarbariansAreDefeated, other.BarbariansAreDefeated)
        && TCollections.Equals(AffectedPlayers, other.AffectedPlayers)
        && System.Object.Equals(IndexOfLastChoosingPlayer, other.IndexOfLastChoosingPlayer);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ BarbariansAreDefeated.GetHashCode();
        // A null list or index contributes 0 before the next multiply by 397.
        hashcode = (hashcode * 397) ^ (AffectedPlayers == null ? 0 : TCollections.GetHashCode(AffectedPlayers));
        hashcode = (hashcode * 397) ^ (IndexOfLastChoosingPlayer == null ? 0 : IndexOfLastChoosingPlayer.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("BarbarArrivedResult(");
      __sb.Append(", BarbariansAreDefeated: ");
      __sb.Append(BarbariansAreDefeated);
      __sb.Append(", AffectedPlayers: ");
      __sb.Append(AffectedPlayers);
      __sb.Append(", IndexOfLastChoosingPlayer: ");
      __sb.Append(IndexOfLastChoosingPlayer);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
