using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Describes a set of development cards corresponding to a type and hold information about the amount.
  /// </summary>
  [Serializable]
  public class DevelopmentCardDefinition : TBase
  {
    /// <summary>
    /// The list of cards itself
    /// </summary>
    public List<DevelopmentCard> Cards;

    public DevelopmentCardDefinition()
    {
    }

    public DevelopmentCardDefinition(List<DevelopmentCard> cards) : this()
    {
      this.Cards = cards;
    }

    /// <summary>
    /// Gets the total amount of cards
    /// </summary>
    public int GetTotalAmount()
    {
      return Cards.Count;
    }

    /// <summary>
    /// Static, so one counter serves every deck and CheatCreateNextCardId. Ids keep growing for the
    /// life of the process and are never reset, while copied decks keep the ids they already had.
    /// </summary>
    private static int idCounter = 0;
    public int CreateNextCardId()
    {
      return ++idCounter;      
    }

    public static int CheatCreateNextCardId()
    {
      return ++idCounter;
    }

    /// <summary>
    /// Adds the amount of a specific card type.
    /// </summary>
    public void AddAmount(DevelopmentCardType type, int amount)
    {      
      // A zero or negative amount adds nothing. Every card added gets a new id, including cards
      // re-added by SetAmount.
      for (int i = 0; i < amount; i++)
      {
        var card = DevelopmentCard.CreateEmpty();
        card.Id = CreateNextCardId();
        card.CardType = type;
        Cards.Add(card);
      }
    }

    /// <summary>
    /// Overrides the amount of a given card type with the given value.
    /// </summary>
    public void SetAmount(DevelopmentCardType type, int amount)
    {
      // Walks backwards so removing a card does not shift the indexes still to be visited.
      for (int i = Cards.Count - 1; i >= 0; i--)
      {
        var card = Cards.ElementAt(i);
        if (card.CardType == type)
          Cards.Remove(card);
      }
      // The replacement cards are appended at the end, which is the top of the deck, with new ids.
      AddAmount(type, amount);
    }

    /// <summary>
    /// Gets the amount of a specific card type.
    /// </summary>
    public int GetAmount(DevelopmentCardType type)
    {
      int resultAmount = 0;
      foreach (var card in Cards)
      {
        if (card.CardType == type)
          resultAmount += 1;
      }

      return resultAmount;
    }

    /// <summary>
    /// Gets a value indicating whether the set of development cards contains at least one instance of the given type.
    /// </summary>
    public bool Contains(DevelopmentCardType type)
    {
      return GetAmount(type) > 0;
    }

    /// <summary>
    /// Shuffles the deck
    /// </summary>
    public void Shuffle(Utilities.FastRandom rng)
    {
      // Passed by ref, so Cards may refer to a different list object after shuffling.
      rng.ShuffleList(ref this.Cards);
    }

    /// <summary>
    /// Provides the top element of the list of cards. NOTE: This is not the items amount, but a real card.
    /// </summary>
    public Model.DevelopmentCard GetTopElement()
    {
      if (Cards.Count == 0)
        return null;

      // The last list element is treated as the top of the deck; RemoveTopElement takes from the
      // same end.
      return Cards.ElementAt(Cards.Count-1);
    }

    /// <summary>
    /// Removes the element at peek position.
    /// </summary>
    public void RemoveTopElement()
    {      
      // Throws on an empty deck, because RemoveAt(-1) is out of range; check GetTopElement for
      // null first.
      Cards.RemoveAt(Cards.Count-1);
    }

    public static DevelopmentCardDefinition CreateEmpty()
    {
      return new Model.DevelopmentCardDefinition
      {
        Cards = new List<Model.DevelopmentCard>(),
      };
    }

    public DevelopmentCardDefinition Copy()
    {
      return Thrift.Utilities.Serializer.Clone<DevelopmentCardDefinition>(this);
    }

    public DevelopmentCardDefinition CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone<DevelopmentCardDefinition>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_Cards = false;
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
            if (field.Type == TType.List) {
              {
                Cards = new List<DevelopmentCard>();
                TList _list201 = iprot.ReadListBegin();
                for( int _i202 = 0; _i202 < _list201.Count; ++_i202)
                {
                  DevelopmentCard _elem203;
                  _elem203 = new DevelopmentCard();
                  _elem203.Read(iprot);
                  Cards.Add(_elem203);
                }
                iprot.ReadListEnd();
              }
              isset_Cards = true;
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
      // The card list is required on the wire; an empty list is still valid.
      if (!isset_Cards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DevelopmentCardDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Cards.Count));
        foreach (DevelopmentCard _iter204 in Cards)
        {
          _iter204.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as DevelopmentCardDefinition;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(Cards, other.Cards);
    }

    public override int GetHashCode() {
      unchecked {
        int hashcode = 0;
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Cards);
        return hashcode;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("DevelopmentCardDefinition(");
      __sb.Append(", Cards: ");
      __sb.Append(Cards);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
