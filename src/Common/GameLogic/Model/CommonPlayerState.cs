/*
 * A player record of id, communication id and slot index that travels as a Thrift struct with all
 * three fields required. Read accepts the fields in any order and throws if any is missing, while
 * Write always emits all three. Copy and CopyMeasured hand the whole object to Serializer.Clone.
 * Equals and GetHashCode compare the three fields by value, so two separately read copies of the
 * same player count as equal.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class CommonPlayerState : TAbstractBase, TBase {

    public int Id;
    public string CommunicationId;
    public int SlotIdx;

    public CommonPlayerState() {
    }

    public CommonPlayerState(int id, string communicationId, int slotIdx) : this() {
      this.Id = id;
      this.CommunicationId = communicationId;
      this.SlotIdx = slotIdx;
    }

    /// <summary>
    /// Gives CommunicationId a non-null empty string, because Write passes it to WriteString with
    /// no null check; Id and SlotIdx stay at 0.
    /// </summary>
    public static CommonPlayerState CreateEmpty() {
      return new CommonPlayerState() { CommunicationId = string.Empty };
    }

    public CommonPlayerState Copy() {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// The caller's counter goes to Serializer.Clone by reference along with the object, so
    /// whatever Clone does to it is seen by the caller.
    /// </summary>
    public CommonPlayerState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot) {
      // These flags record which required fields arrived, so the wire order of fields does not
      // matter and only their presence is checked after the loop.
      bool isset_id = false;
      bool isset_communicationId = false;
      bool isset_slotIdx = false;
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
            // A known id with the wrong type is skipped rather than read, which leaves its flag
            // false and makes the check after the loop throw.
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              CommunicationId = iprot.ReadString();
              isset_communicationId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              SlotIdx = iprot.ReadI32();
              isset_slotIdx = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field ids are skipped, so data carrying extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // For example, a struct holding fields 1 and 3 but not 2 is read to its end and then
      // rejected with INVALID_DATA, with Id and SlotIdx already assigned on this object.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_communicationId)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_slotIdx)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CommonPlayerState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "communicationId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(CommunicationId);
      oprot.WriteFieldEnd();
      field.Name = "slotIdx";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SlotIdx);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Equality is by value over the three fields; object.Equals also covers a null CommunicationId
    /// on either side.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as CommonPlayerState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(this.Id, other.Id)
        && System.Object.Equals(this.CommunicationId, other.CommunicationId)
        && System.Object.Equals(this.SlotIdx, other.SlotIdx);
    }

    /// <summary>
    /// Each field is folded in with a multiply by 397 and an XOR, and unchecked lets the products
    /// wrap. A null CommunicationId contributes 0, so the result stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (this.Id.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.CommunicationId == null ? 0 : this.CommunicationId.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.SlotIdx.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("CommonPlayerState(");
      __sb.Append(", Id: ");
      __sb.Append(this.Id);
      __sb.Append(", CommunicationId: ");
      __sb.Append(this.CommunicationId);
      __sb.Append(", SlotIdx: ");
      __sb.Append(this.SlotIdx);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
