/*
 * Holds one set of inactive game action ids and carries it through Thrift as a struct whose only
 * field, ID 1, is a required set of 32-bit values. Read rebuilds the set from a protocol and
 * rejects input that lacks the field. Write emits it back in the same shape, and Equals and
 * GetHashCode both work from the set's contents.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
namespace  Rivals.GameLogic.Model
{

  [Serializable]
  public class RivalsGameLogEntry : TAbstractBase, TBase {

    /// <summary>
    /// This field is required on the wire, and Write reads its Count, so it must be non-null before
    /// writing.
    /// </summary>
    public THashSet<RivalsGameActionId> InactiveActions;

    public RivalsGameLogEntry() {
    }

    public RivalsGameLogEntry(THashSet<RivalsGameActionId> inactiveActions) : this() {
      this.InactiveActions = inactiveActions;
    }

    /// <summary>
    /// Returns an instance that can be written at once, because the set starts empty rather than
    /// null.
    /// </summary>
    public static RivalsGameLogEntry CreateEmpty() {
      return new  RivalsGameLogEntry() {
        InactiveActions = new THashSet<RivalsGameActionId>(),
      };
    }

    public RivalsGameLogEntry Copy() {
      return Thrift.Utilities.Serializer.Clone<RivalsGameLogEntry>(this);
    }

    public RivalsGameLogEntry CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone<RivalsGameLogEntry>(this, ref memoryConsumption);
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
            // A field 1 of any other type is skipped and its flag stays false, so Read throws once
            // the struct ends.
            if (field.Type == TType.Set) {
              {
                // A fresh set is built for each occurrence, so a repeated field 1 replaces the
                // earlier contents instead of merging with them.
                InactiveActions = new THashSet<RivalsGameActionId>();
                TSet _set186 = iprot.ReadSetBegin();
                for( int _i187 = 0; _i187 < _set186.Count; ++_i187)
                {
                  RivalsGameActionId _elem188;
                  // Elements travel as plain I32 values, and a C# cast to an enum does no range
                  // check, so numbers with no named member are kept as they are.
                  _elem188 = (RivalsGameActionId)iprot.ReadI32();
                  InactiveActions.Add(_elem188);
                }
                iprot.ReadSetEnd();
              }
              isset_inactiveActions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped, so input with extra fields still parses.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The check runs only after the Stop marker, so the field's position on the wire does not
      // matter.
      if (!isset_inactiveActions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsGameLogEntry");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
        field.Name = "inactiveActions";
        field.Type = TType.Set;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header carries element type I32 and the count, and Read uses that count as its
          // loop bound.
          oprot.WriteSetBegin(new TSet(TType.I32, InactiveActions.Count));
          foreach (RivalsGameActionId _iter189 in InactiveActions)
          {
            oprot.WriteI32((int)_iter189);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsGameLogEntry;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return
        TCollections.Equals(InactiveActions, other.InactiveActions);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With one field this reduces to the set's hash: 0 * 397 is 0, and 0 XOR h is h.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(InactiveActions));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("RivalsGameLogEntry(");
      __sb.Append(", InactiveActions: ");
      __sb.Append(InactiveActions);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
