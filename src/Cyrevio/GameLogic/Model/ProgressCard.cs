using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Progress card of type Progress Card in the C and K Game.
  /// It has an id (needed for network) and type.
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class ProgressCard : TAbstractBase, TBase {
    public int Id;

    /// Card Type
    public ProgressCardType CardType;

    public CityImprovementType CategoryType;

    public ProgressCard() {
    }

    public ProgressCard(int id, ProgressCardType cardType, CityImprovementType categoryType) : this() {
      this.Id = id;
      this.CardType = cardType;
      this.CategoryType = categoryType;
    }

    public static ProgressCard CreateEmpty()
    {
      var emptyStruct = new ProgressCard();
      return emptyStruct;
    }

    public ProgressCard Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public ProgressCard CopyMeasured(ref int memoryConsumption)
    {
        return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_id = false;
      bool isset_cardType = false;
      bool isset_categoryType = false;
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
              this.Id = iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              this.CardType = (ProgressCardType)iprot.ReadI32();
              isset_cardType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              this.CategoryType = (CityImprovementType)iprot.ReadI32();
              isset_categoryType = true;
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
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cardType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_categoryType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCard");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(this.Id);
      oprot.WriteFieldEnd();
      field.Name = "cardType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)this.CardType);
      oprot.WriteFieldEnd();
      field.Name = "categoryType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)this.CategoryType);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var another = that as ProgressCard;
      if (another == null)
        return false;
      if (ReferenceEquals(this, another))
        return true;
      return System.Object.Equals(Id, another.Id)
        && System.Object.Equals(CardType, another.CardType)
        && System.Object.Equals(CategoryType, another.CategoryType);
    }

    public override int GetHashCode() {
      int hash = 0;
        hash = (hash * 397) ^ (Id.GetHashCode());
        hash = (hash * 397) ^ (CardType.GetHashCode());
        hash = (hash * 397) ^ (CategoryType.GetHashCode());
      return hash;
    }

    public override string ToString() {
      var __sb = new StringBuilder("ProgressCard(");
      __sb.Append(", Id: "); __sb.Append(Id);
      __sb.Append(", CardType: "); __sb.Append(CardType);
      __sb.Append(", CategoryType: "); __sb.Append(CategoryType);
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
