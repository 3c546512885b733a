/*
 * Wraps the one game card carried by a play-card action and serializes it with Thrift. Read fills
 * Card from field 1, skips anything else, and throws when that field never arrives. Write always
 * emits field 1 and then a stop marker. Equality, hashing and the text form depend only on Card.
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
  public class Base_PlayCard_GameActionState : TAbstractBase, TBase
  {
    
    /// <summary>
    /// Must be non-null before Write or GetHashCode runs, because both call into it directly; only
    /// Equals treats null as a value.
    /// </summary>
    public GameCard Card;

    public Base_PlayCard_GameActionState() {
    }

    public Base_PlayCard_GameActionState(GameCard card) : this() {
      this.Card = card;
    }

    /// <summary>
    /// Gives Card an empty GameCard, so a new instance already meets Write's need for a card.
    /// </summary>
    public static Base_PlayCard_GameActionState CreateEmpty() {
      var instance = new Base_PlayCard_GameActionState();
      instance.Card = GameCard.CreateEmpty();
      return instance;
    }
    
    /// <summary>
    /// Creates a deep copy of this instance.
    /// </summary>
    public Base_PlayCard_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    /// <summary>
    /// Creates a deep copy of this instance while measuring the memory consumption.
    /// </summary>
    public Base_PlayCard_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // Records whether field 1 was seen; the required-field check after the loop relies on it.
      bool isset_card = false;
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
          // A struct-typed ID 1 creates a new GameCard and reads into it, replacing any earlier
          // value. A field with the wrong type is skipped here rather than failing on the spot.
          case 1:
            if (field.Type == TType.Struct) {
              Card = new GameCard();
              Card.Read(iprot);
              isset_card = true;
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
      if (!isset_card)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      var struc = new TStruct("Base_PlayCard_GameActionState");
      oprot.WriteStructBegin(struc);
      var field = new TField();
      field.Name = "card";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Card.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that)
    {
      var other = that as Base_PlayCard_GameActionState;
      if (other == null) return false;
      // Two instances that both hold null cards compare equal; otherwise GameCard.Equals decides.
      if (ReferenceEquals(this, other)) return true;
      return ((Card == null)
               ? (other.Card == null)
               : Card.Equals(other.Card));
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = hashcode * 397 ^ Card.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("Base_PlayCard_GameActionState(");
      __sb.Append(", Card: ");
      __sb.Append(Card== null ? "<null>" : Card.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
