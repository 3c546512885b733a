/*
 * Holds a development card definition for a shuffle-development-card action and converts it to and
 * from Thrift. Read takes the definition from field 1, skips other fields, and throws INVALID_DATA
 * if field 1 is absent. Write emits field 1 and then a stop marker. Equals, GetHashCode and
 * ToString derive from Cards only.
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
  public class Base_ShuffleDevelopmentCard_GameActionState : TAbstractBase, TBase
  {
    
    /// <summary>
    /// Serialized as struct field 1. Write and GetHashCode call into it directly, so it needs a
    /// value before either one runs.
    /// </summary>
    public DevelopmentCardDefinition Cards;

    public Base_ShuffleDevelopmentCard_GameActionState() {
    }

    public Base_ShuffleDevelopmentCard_GameActionState(DevelopmentCardDefinition cards) : this() {
      this.Cards = cards;
    }

    /// <summary>
    /// Seeds Cards with an empty definition so the instance can be written or hashed immediately.
    /// </summary>
    public static Base_ShuffleDevelopmentCard_GameActionState CreateEmpty() {
      var instance = new Base_ShuffleDevelopmentCard_GameActionState();
      instance.Cards = DevelopmentCardDefinition.CreateEmpty();
      return instance;
    }
    
    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public Base_ShuffleDevelopmentCard_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    /// <summary>
    /// Creates a deep copy of this instance while measuring the memory consumption.
    /// </summary>
    public Base_ShuffleDevelopmentCard_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_cards = false;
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
            // A field 1 of another type is skipped and leaves isset_cards false, so the read then
            // fails after the loop.
            if (field.Type == TType.Struct) {
              Cards = new DevelopmentCardDefinition();
              Cards.Read(iprot);
              isset_cards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Closes each field, including skipped ones, before the loop looks for the next field.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_cards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      var struc = new TStruct("Base_ShuffleDevelopmentCard_GameActionState");
      oprot.WriteStructBegin(struc);
      var field = new TField();
      field.Name = "cards";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Cards.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that)
    {
      var other = that as Base_ShuffleDevelopmentCard_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((Cards == null)
               ? (other.Cards == null)
               : Cards.Equals(other.Cards));
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // 0 * 397 ^ h reduces to h, so the hash is exactly that of Cards.
        hashcode = hashcode * 397 ^ Cards.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Base_ShuffleDevelopmentCard_GameActionState(");
      __sb.Append(", Cards: ");
      // A null definition prints as <null> instead of throwing.
      __sb.Append(Cards== null ? "<null>" : Cards.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
