/*
 * Holds the state of one game action context as a Thrift struct: the current and previous context
 * ids, the last played action, two unique-id counters, a finished flag, hints, and three in-memory
 * lists of action states. Read and Write move the fields through a TProtocol by numbered field id.
 * Copy and CopyMeasured hand the whole object to Thrift.Utilities.Serializer.Clone.
 * CurrentContextId and PreviousContextId must be set before Write or GetHashCode runs, because
 * both dereference them without a null check; CreateEmpty returns an instance that meets this.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Common.GameLogic.Model
{
  /// <summary>
  /// Fields 1, 2 and 12 are required on the wire; fields 3, 4, 5 and 40 are optional and are
  /// written only when non-null.
  /// </summary>
  [Serializable]
  public class GameActionContextState : TAbstractBase, TBase
  {
    public CommonContextId CurrentContextId;

    public CommonContextId PreviousContextId;

    public CommonActionId LastPlayedActionId;

    public List<CommonGameActionState> SystemActions;

    public List<CommonGameActionState> AutomaticPlayerActions;

    public List<CommonGameActionState> PlayerActions;

    /// <summary>
    /// Nullable so that an unset counter is left out of Write and ToString instead of being sent as
    /// 0.
    /// </summary>
    public int? NextUniqueId;

    public int? LastPlayedUniqueId;

    /// <summary>
    /// A plain bool, so Write always emits it as field 12 and Read insists on receiving it.
    /// </summary>
    public bool IsFinished;

    public CommonHintCollection Hints;

    /// <summary>
    /// The three action lists start empty so callers can add to them without a null check; the
    /// context ids stay null here.
    /// </summary>
    public GameActionContextState()
    {
      this.SystemActions = new List<CommonGameActionState>();
      this.AutomaticPlayerActions = new List<CommonGameActionState>();
      this.PlayerActions = new List<CommonGameActionState>();
    }

    public GameActionContextState(CommonContextId currentContextId, CommonContextId previousContextId, bool isFinished) : this()
    {
      this.CurrentContextId = currentContextId;
      this.PreviousContextId = previousContextId;
      this.IsFinished = isFinished;
    }

    /// <summary>
    /// Fills both context ids with empty ids, which keeps Write and GetHashCode from dereferencing
    /// null.
    /// </summary>
    public static GameActionContextState CreateEmpty()
    {
      return new GameActionContextState
      {
        CurrentContextId = CommonContextId.CreateEmpty(),
        PreviousContextId = CommonContextId.CreateEmpty()
      };
    }

    public GameActionContextState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same clone as Copy, passing memoryConsumption by reference through to Clone.
    /// </summary>
    public GameActionContextState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // These flags record which required fields arrived. They are checked only after the whole
      // struct is consumed, so the stream stays aligned even when a field is absent.
      bool CurrentContextId_validated = false;
      bool PreviousContextId_validated = false;
      bool IsFinished_validated = false;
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
            // A field whose wire type doesn't match is skipped rather than rejected, so its flag
            // stays unset and the check after the loop throws.
            if (field.Type == TType.Struct) {
              CurrentContextId = new CommonContextId();
              CurrentContextId.Read(iprot);
              CurrentContextId_validated = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              PreviousContextId = new CommonContextId();
              PreviousContextId.Read(iprot);
              PreviousContextId_validated = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              LastPlayedActionId = new CommonActionId();
              LastPlayedActionId.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              NextUniqueId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              LastPlayedUniqueId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Bool) {
              IsFinished = iprot.ReadBool();
              IsFinished_validated = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 40:
            if (field.Type == TType.Struct) {
              Hints = new CommonHintCollection();
              Hints.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field ids are skipped, so a struct carrying extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Example: a stream carrying only fields 1 and 12 passes the loop but throws here with
      // INVALID_DATA, because PreviousContextId never arrived.
      if (!CurrentContextId_validated) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!PreviousContextId_validated) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!IsFinished_validated) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    /// <summary>
    /// Writes fields in ascending id order. The required ones are written unconditionally, so a
    /// null CurrentContextId or PreviousContextId throws at its Write call.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GameActionContextState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "currentContextId";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      CurrentContextId.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "previousContextId";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      PreviousContextId.Write(oprot);
      oprot.WriteFieldEnd();
      if (LastPlayedActionId != null) {
        field.Name = "lastPlayedActionId";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        LastPlayedActionId.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (NextUniqueId != null) {
        field.Name = "nextUniqueId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)NextUniqueId);
        oprot.WriteFieldEnd();
      }
      if (LastPlayedUniqueId != null) {
        field.Name = "lastPlayedUniqueId";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)LastPlayedUniqueId);
        oprot.WriteFieldEnd();
      }
      field.Name = "isFinished";
      field.Type = TType.Bool;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsFinished);
      oprot.WriteFieldEnd();
      if (Hints != null) {
        field.Name = "hints";
        field.Type = TType.Struct;
        field.ID = 40;
        oprot.WriteFieldBegin(field);
        Hints.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the field loop in Read.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Compares the serialized fields by value through Object.Equals, which also counts two nulls
    /// as equal.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as GameActionContextState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(CurrentContextId, other.CurrentContextId)
        && System.Object.Equals(PreviousContextId, other.PreviousContextId)
        && System.Object.Equals(LastPlayedActionId, other.LastPlayedActionId)
        && System.Object.Equals(NextUniqueId, other.NextUniqueId)
        && System.Object.Equals(LastPlayedUniqueId, other.LastPlayedUniqueId)
        && System.Object.Equals(IsFinished, other.IsFinished)
        && System.Object.Equals(Hints, other.Hints);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each step multiplies by 397 and XORs in the next field's hash, with nulls counting as 0.
        // Example: if CurrentContextId hashes to 5 and PreviousContextId to 7, then after two
        // steps hashcode is (5 * 397) ^ 7 = 1985 ^ 7 = 1990.
        hashcode = (hashcode * 397) ^ CurrentContextId.GetHashCode();
        hashcode = (hashcode * 397) ^ PreviousContextId.GetHashCode();
        hashcode = (hashcode * 397) ^ (LastPlayedActionId == null ? 0 : LastPlayedActionId.GetHashCode());
        hashcode = (hashcode * 397) ^ (NextUniqueId == null ? 0 : NextUniqueId.GetHashCode());
        hashcode = (hashcode * 397) ^ (LastPlayedUniqueId == null ? 0 : LastPlayedUniqueId.GetHashCode());
        hashcode = (hashcode * 397) ^ IsFinished.GetHashCode();
        hashcode = (hashcode * 397) ^ (Hints == null ? 0 : Hints.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GameActionContextState(");
      __sb.Append(", CurrentContextId: ");
      __sb.Append(CurrentContextId);
      __sb.Append(", PreviousContextId: ");
      __sb.Append(PreviousContextId);
      // Optional members appear only when set, matching what Write emits.
      if (LastPlayedActionId != null) {
        __sb.Append(", LastPlayedActionId: ");
        __sb.Append(LastPlayedActionId== null ? "<null>" : LastPlayedActionId.ToString());
      }
      if (NextUniqueId != null) {
        __sb.Append(", NextUniqueId: ");
        __sb.Append(NextUniqueId);
      }
      if (LastPlayedUniqueId != null) {
        __sb.Append(", LastPlayedUniqueId: ");
        __sb.Append(LastPlayedUniqueId);
      }
      __sb.Append(", IsFinished: ");
      __sb.Append(IsFinished);
      if (Hints != null) {
        __sb.Append(", Hints: ");
        __sb.Append(Hints== null ? "<null>" : Hints.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
