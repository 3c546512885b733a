/*
 * Holds a card with an integer id, a card type and an optional turn number, and reads and writes
 * it as a Thrift struct with field ids 1 to 3. Read requires the id and the type and throws
 * INVALID_DATA without them. The turn number is written and printed only when it has a value.
 */
namespace Cyrevio.GameLogic.Model {
  using System;
  using System.Text;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Collections;
  using Thrift.Utilities;
  
  
  [Serializable]
  public class DevelopmentCard : TAbstractBase, TBase
  {
    public int Id;
    public DevelopmentCardType CardType;
    /// <summary>
    /// Null means no turn is recorded. Write then leaves out field 3, and Read leaves this member
    /// untouched if the field is absent.
    /// </summary>
    public int? BoughtInTurn;
    public DevelopmentCard() {
    }
    
    public DevelopmentCard(int id, DevelopmentCardType cardType) : this() {
      this.Id = id;
      this.CardType = cardType;
    }
    
    public static DevelopmentCard CreateEmpty() {
      // Id stays 0 and CardType holds the enum's zero value, because no required field is filled
      // in.
      DevelopmentCard ret = new DevelopmentCard();
      return ret;
    }

    public DevelopmentCard Copy() {
      return Serializer.Clone(this);
    }

    public DevelopmentCard CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot) {
      // Both flags must be true once the stop marker is reached. A missing id or a missing type
      // makes Read throw, even if the other one was read.
      bool isset_id = false;
      bool isset_cardType = false;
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
              Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // The cast accepts any int without checking it against the enum's members.
              CardType = (DevelopmentCardType)iprot.ReadI32();
              isset_cardType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              BoughtInTurn = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped, as are known ids with an unexpected wire type, so neither
          // stops the read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_id) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_cardType) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }
    
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DevelopmentCard");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Id and CardType are written unconditionally because Read demands both.
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "cardType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CardType);
      oprot.WriteFieldEnd();
      if (BoughtInTurn.HasValue) {
        field.Name = "boughtInTurn";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BoughtInTurn.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that) {
      var other = that as DevelopmentCard;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Values are boxed and compared by value. BoughtInTurn is equal when both sides are null or
      // both hold the same number.
      return object.Equals(Id, other.Id)
        && object.Equals(CardType, other.CardType)
        && object.Equals(BoughtInTurn, other.BoughtInTurn);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        hashcode = (hashcode * 397) ^ CardType.GetHashCode();
        // An unset turn adds 0, so a null turn and a value whose hash is 0 mix in the same way.
        hashcode = (hashcode * 397) ^ (BoughtInTurn.HasValue ? BoughtInTurn.GetHashCode() : 0);
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("DevelopmentCard(");
      __sb.Append(", Id: ");
      __sb.Append(this.Id);
      __sb.Append(", CardType: ");
      __sb.Append(this.CardType);
      if (BoughtInTurn.HasValue)
      {
        __sb.Append(", BoughtInTurn: ");
        __sb.Append(this.BoughtInTurn);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
