/*
 * Thrift-serialisable record of one draw stack interaction, with a required stack index and an
 * optional hand card index. Read parses fields by ID from a Thrift protocol, skips unknown or
 * mistyped fields, and throws if the stack index never arrived. Write always emits the stack index
 * and emits the hand card index only when it has a value. Equals treats a missing hand card index
 * as different from any number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class BaseDrawStackInteractionActionState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Field ID 1, sent as I32. As a plain int it holds 0 after the parameterless constructor or
  /// CreateEmpty.
  /// </summary>
  public int StackIndex;
  /// <summary>
  /// Field ID 2. Null means absent and keeps the field out of the written stream.
  /// </summary>
  public int? HandCardIndex;

  public BaseDrawStackInteractionActionState() {
  }

  public BaseDrawStackInteractionActionState(int stackIndex) : this() {
    this.StackIndex = stackIndex;
  }

  public static BaseDrawStackInteractionActionState CreateEmpty()
  {
    BaseDrawStackInteractionActionState ret = new BaseDrawStackInteractionActionState();
    return ret;
  }

  public BaseDrawStackInteractionActionState Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  /// <summary>
  /// memoryConsumption is passed by ref so Clone can update the caller's counter.
  /// </summary>
  public BaseDrawStackInteractionActionState CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    // Set only when field 1 arrives with type I32. A field 1 of any other type is skipped and
    // still counts as missing.
    bool isset_StackIndex = false;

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
            StackIndex = iprot.ReadI32();
            isset_StackIndex = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            HandCardIndex = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs are skipped, so data carrying extra fields still parses.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();

    // For example, a stream holding only field 2 sets HandCardIndex but leaves the flag false, so
    // Read throws INVALID_DATA after consuming the whole struct.
    if (!isset_StackIndex)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("BaseDrawStackInteractionActionState");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "stackIndex";
    field.Type = TType.I32;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(StackIndex);
    oprot.WriteFieldEnd();
    if (HandCardIndex.HasValue) {
      field.Name = "handCardIndex";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(HandCardIndex.Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as BaseDrawStackInteractionActionState;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return System.Object.Equals(StackIndex, other.StackIndex)
      && System.Object.Equals(HandCardIndex, other.HandCardIndex);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (StackIndex.GetHashCode());
      // Example: StackIndex 2 with HandCardIndex null gives (0*397)^2 = 2, then (2*397)^0 = 794.
      // HandCardIndex 0 hashes the same, since 0.GetHashCode() is 0, though Equals tells the two
      // apart.
      hashcode = (hashcode * 397) ^ (!HandCardIndex.HasValue ? 0 : HandCardIndex.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BaseDrawStackInteractionActionState(");
    __sb.Append(", StackIndex: ");
    __sb.Append(StackIndex);
    // For an int?, != null is the same test as HasValue.
    if (HandCardIndex != null){
      __sb.Append(", HandCardIndex: ");
      __sb.Append(HandCardIndex);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
