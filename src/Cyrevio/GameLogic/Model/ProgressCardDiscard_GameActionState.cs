/*
 * Wraps a single GameCard as a game action state and carries it through a Thrift protocol stream
 * as field 1, a struct. Read throws a TProtocolException if that field is missing or arrives with
 * another wire type. Write assumes the card is set. Equality, hashing and the text form all rest
 * on that one card.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class ProgressCardDiscard_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// This is required field 1. It must be non-null for Write and GetHashCode, while Equals and
    /// ToString accept null.
    /// </summary>
    public GameCard GameCard;

    public ProgressCardDiscard_GameActionState()
    {
    }

    public ProgressCardDiscard_GameActionState(GameCard gameCard) : this()
    {
      this.GameCard = gameCard;
    }

    public static ProgressCardDiscard_GameActionState CreateEmpty()
    {
      // An empty card is used rather than null, so the result can be written and hashed at once.
      return new ProgressCardDiscard_GameActionState
      {
        GameCard =  Cyrevio.GameLogic.Model.GameCard.CreateEmpty()
      };
    }
    public ProgressCardDiscard_GameActionState Copy()
    {
      return Serializer.Clone(this);
    }

    public ProgressCardDiscard_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_GameCard = false;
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
              // Replaces any card the instance held. The new card is then filled in place by its
              // own Read.
              GameCard = new GameCard();
              GameCard.Read(iprot);
              isset_GameCard = true;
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
      // This is thrown after ReadStructEnd, so the stream is fully consumed before the error is
      // raised.
      if (!isset_GameCard)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCardDiscard_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "gameCard";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      GameCard.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardDiscard_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(GameCard, other.GameCard);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      // Starting from 0, the result equals the card's own hash code, since 0*397 is 0 and XOR with
      // 0 changes nothing.
      hashcode = (hashcode * 397) ^ (GameCard.GetHashCode());
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ProgressCardDiscard_GameActionState(");
      // The leading comma makes the text start "ProgressCardDiscard_GameActionState(, GameCard: ".
      __sb.Append(", GameCard: ");
      __sb.Append(GameCard== null ? "<null>" : GameCard.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
