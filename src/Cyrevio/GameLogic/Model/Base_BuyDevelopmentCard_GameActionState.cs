/*
 * Holds the single card carried by a buy-development-card game action and moves it to and from a
 * Thrift protocol. Read walks the incoming fields until the stop marker, fills DevelopmentCard
 * from field 1 and rejects input that lacks it. Write emits that one field followed by a stop
 * marker. Equals, GetHashCode and ToString all derive from the card alone, and Copy round-trips
 * the object through the Thrift serializer.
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
  public class Base_BuyDevelopmentCard_GameActionState : TAbstractBase, TBase
  {
    
    /// <summary>
    /// Sent as field ID 1. Read requires it, and Write serializes it with no null check, so it must
    /// be set before writing.
    /// </summary>
    public DevelopmentCard DevelopmentCard;

    public Base_BuyDevelopmentCard_GameActionState() {
    }

    /// <summary>
    /// Stores the given reference as is, so the card object is shared with the caller rather than
    /// copied.
    /// </summary>
    public Base_BuyDevelopmentCard_GameActionState(DevelopmentCard developmentCard) : this() {
      this.DevelopmentCard = developmentCard;
    }

    /// <summary>
    /// Fills the field with an empty card so that a fresh instance can be written right away.
    /// </summary>
    public static Base_BuyDevelopmentCard_GameActionState CreateEmpty() {
      Base_BuyDevelopmentCard_GameActionState instance = new Base_BuyDevelopmentCard_GameActionState();
      instance.DevelopmentCard = DevelopmentCard.CreateEmpty();
      return instance;
    }
    
    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public Base_BuyDevelopmentCard_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    /// <summary>
    /// Creates a deep copy of this instance while measuring the memory consumption.
    /// </summary>
    public Base_BuyDevelopmentCard_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_DevelopmentCard = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Only ID 1 with struct type fills the card. Any other ID, or ID 1 with another type, is
        // skipped so the read can continue. If ID 1 appears twice, the later one replaces the
        // earlier.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              this.DevelopmentCard = new DevelopmentCard();
              this.DevelopmentCard.Read(iprot);
              isset_DevelopmentCard = true;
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
      // This check runs only after the stop marker, so a missing field 1 fails the whole read with
      // INVALID_DATA even though the other fields were already consumed.
      if (!isset_DevelopmentCard)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Base_BuyDevelopmentCard_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "developmentCard";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      DevelopmentCard.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that)
    {
      var other = that as Base_BuyDevelopmentCard_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((DevelopmentCard == null)
               ? (other.DevelopmentCard == null)
               : DevelopmentCard.Equals(other.DevelopmentCard));
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Starting from 0, 0 * 397 is 0 and 0 ^ h is h, so the result is simply the card's hash
        // code: a card hashing to 17 gives 17.
        hashcode = hashcode * 397 ^ DevelopmentCard.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Base_BuyDevelopmentCard_GameActionState(");
      __sb.Append(", DevelopmentCard: ");
      __sb.Append(DevelopmentCard== null ? "<null>" : DevelopmentCard.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
