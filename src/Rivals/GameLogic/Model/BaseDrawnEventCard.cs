/*
 * Thrift-serialisable wrapper around one optional drawn card state. Read builds a new
 * RivalsGameCardState for field 1 and lets it read its own fields from the same protocol. Write
 * emits field 1 only when DrawnCard is not null. Equality and hashing defer to the card state's
 * own Equals and GetHashCode.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class BaseDrawnEventCard : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Null after CreateEmpty, and also when field 1 is absent from the stream.
  /// </summary>
  public RivalsGameCardState DrawnCard;

  public BaseDrawnEventCard() {
  }

  public static BaseDrawnEventCard CreateEmpty()
  {
    BaseDrawnEventCard ret = new BaseDrawnEventCard();
    return ret;
  }

  public BaseDrawnEventCard Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public BaseDrawnEventCard CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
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
          if (field.Type == TType.Struct) {
            // A new object is made on each read, so an earlier DrawnCard is replaced rather than
            // updated in place.
            DrawnCard = new RivalsGameCardState();
            DrawnCard.Read(iprot);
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
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("BaseDrawnEventCard");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Leaving the field out when it is null means a round trip restores null, not an empty card.
    if (DrawnCard != null) {
      field.Name = "drawnCard";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      DrawnCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as BaseDrawnEventCard;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // Object.Equals returns true when both cards are null and otherwise calls the card state's
    // Equals.
    return System.Object.Equals(DrawnCard, other.DrawnCard);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // A null card contributes 0, so a default instance hashes to 0.
      hashcode = (hashcode * 397) ^ (DrawnCard == null ? 0 : DrawnCard.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BaseDrawnEventCard(");
    if (DrawnCard != null){
      __sb.Append(", DrawnCard: ");
      __sb.Append(DrawnCard);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
