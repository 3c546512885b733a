/*
 * Holds one game log entry's set of inactive action ids and converts it to and from the Thrift
 * wire format. Read fills the set from a protocol and rejects a struct that lacks field 1; Write
 * emits the same set as field 1. Equality, hashing and both copy methods work on that one set.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;


namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CyrevioGameLogEntry : TAbstractBase, TBase
  {

    /// <summary>
    /// Required field 1. It is null after the parameterless constructor, and Write reads its Count
    /// without a check, so it must be set first; CreateEmpty supplies an empty set.
    /// </summary>
    public THashSet<CyrevioGameActionId> InactiveActions;

    public CyrevioGameLogEntry()
    {
    }

    public CyrevioGameLogEntry(THashSet<CyrevioGameActionId> inactiveActions) : this ()
    {
      this.InactiveActions = inactiveActions;
    }

    public static CyrevioGameLogEntry CreateEmpty()
    {
      return new CyrevioGameLogEntry
      {
        InactiveActions = new THashSet<CyrevioGameActionId>(),
      };
    }

    public CyrevioGameLogEntry Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// Same as Copy, but the counter goes to Serializer.Clone by reference, so the callee can
    /// update the caller's variable.
    /// </summary>
    public CyrevioGameLogEntry CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_inactiveActions = false;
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
            if (field.Type == TType.Set) {
              {
                // A fresh set replaces any earlier one, so reading into a reused instance does not
                // merge old and new ids.
                InactiveActions = new THashSet<CyrevioGameActionId>();
                TSet _set63 = iprot.ReadSetBegin();
                for( int _i64 = 0; _i64 < _set63.Count; ++_i64)
                {
                  CyrevioGameActionId _elem65;
                  // Ids travel as 32-bit integers and are cast back to the enum without a range
                  // check, so a number with no named member is kept as it is.
                  _elem65 = (CyrevioGameActionId)iprot.ReadI32();
                  InactiveActions.Add(_elem65);
                }
                iprot.ReadSetEnd();
              }
              isset_inactiveActions = true;
            } else { 
              // A field 1 of the wrong wire type is skipped and its flag stays false, so the check
              // after the loop throws.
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
      // This throws only after ReadStructEnd, so the whole struct has already been consumed from
      // the protocol.
      if (!isset_inactiveActions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioGameLogEntry");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "inactiveActions";
      field.Type = TType.Set;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteSetBegin(new TSet(TType.I32, InactiveActions.Count));
        foreach (CyrevioGameActionId _iter66 in InactiveActions)
        {
          oprot.WriteI32((int)_iter66);
        }
        oprot.WriteSetEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as CyrevioGameLogEntry;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(InactiveActions, other.InactiveActions);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, the result is just the set's hash: 0 * 397 ^ h = h.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(InactiveActions));
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("CyrevioGameLogEntry(");
      __sb.Append(", InactiveActions: ");
      __sb.Append(InactiveActions);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
