/*
 * Keeps one list of progress cards per city improvement category and treats the end of each list
 * as the top of that stack. Cards are built with ids derived from their card type and number and
 * are put at the bottom, index 0, so the top, read and removed from the highest index, is the card
 * added longest ago. Every category lookup goes through the dictionary indexer, so a category must
 * have a list before it is used: CreateBasic adds an empty list for every enum value, whereas
 * CreateEmpty adds none. The whole structure is also read and written as a Thrift struct holding
 * one map from the category's integer value to a list of cards.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Cyrevio.GameLogic.Utilities;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;
using Thrift;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class ProgressCardStacks : TAbstractBase, TBase
  {
    /// <summary>
    /// Maps each category to its stack; index Count - 1 of a list is the top card.
    /// </summary>
    public Dictionary<CityImprovementType, List<ProgressCard>> Stacks;

    public ProgressCardStacks()
    {
    }

    public ProgressCardStacks(Dictionary<CityImprovementType, List<ProgressCard>> stacks) : this()
    {
      this.Stacks = stacks;
    }

    /// <summary>
    /// Shared by every instance, and only advanced by CheatCreateNextCardId.
    /// </summary>
    private static int idCounter = 0;

    public static ProgressCardStacks CreateBasic()
    {
      var ret = CreateEmpty();
      foreach (CityImprovementType type in Enum.GetValues(typeof(CityImprovementType)))
      {
        ret.Stacks.Add(type, new List<ProgressCard>());
      }
      return ret;
    }

    public int GetTotalAmount(CityImprovementType type)
    {
      // Counts the cards of every type in the category; throws KeyNotFoundException if the
      // category has no list.
      return Stacks[type].Count;
    }

    private int CreateNextCardId(ProgressCardType cardType, int cardNumber)
    {      
      // Numbers of 100 or more are used unchanged as the id.
      if (cardNumber >= 100) // was taken from all possible cards
        return cardNumber;

      // Smaller numbers are encoded under the card type: if cardType casts to 2 and cardNumber is
      // 3, the id is (2 + 1) * 100 + 3 = 303.
      return ((int)cardType + 1) * 100 + cardNumber;
    }

	// Only use for cheats
	public static int CheatCreateNextCardId()
	{
		// Pre-increments, so the first call returns 1, then 2, and so on; these ids are not tied
		// to a card type.
		return idCounter += 1;
	}

    public void AddAmount(CityImprovementType categoryType, ProgressCardType cardType, int amount)
    {
      // Card numbers run from 0 to amount - 1, so with amount below 100 the ids are type * 100 +
      // 100 up to type * 100 + 99 + amount.
      for (int i = 0; i < amount; i++)
      {
        AddSingleCard(categoryType, cardType, i);
      }
    }

    public void AddSingleCard(CityImprovementType categoryType, ProgressCardType cardType, int cardNumber)
    {
      var prgCard = ProgressCard.CreateEmpty();
      prgCard.Id = CreateNextCardId(cardType, cardNumber);
      prgCard.CardType = cardType;
      prgCard.CategoryType = categoryType;
      // Inserting at index 0 puts the new card at the bottom, below every card already in the
      // stack.
      GetCategoryList(categoryType).Insert(0, prgCard);
    }

    public void SetAmount(CityImprovementType categoryType, ProgressCardType cardType, int amount)
    {
      // Replaces every card of this type in the category with amount fresh cards; cards of other
      // types stay where they are.
      var cards = GetCategoryList(categoryType);
      // don't "foreach" because you shouldn't manipulate the list while in foreach
      for (int i = cards.Count - 1; i >= 0; i--)
      {
        var card = cards[i];
        // Remove drops the first element that equals card, which is the same card only if
        // ProgressCard equality tells the cards apart.
        if (card.CardType == cardType) { cards.Remove(card); }
      }
      AddAmount(categoryType, cardType, amount);
    }

    public int GetAmount(CityImprovementType categoryType, ProgressCardType type)
    {
      int amount = 0;
      foreach (var card in GetCategoryList(categoryType))
      {
        // A linear scan of the category, so the cost grows with the stack size.
        if (card.CardType == type) { amount++; }
      }
      return amount;
    }

    public bool Contains(CityImprovementType categoryType, ProgressCardType type)
    {
      return GetAmount(categoryType, type) > 0;
    }

    public void Shuffle(FastRandom rng)
    {
      // Walks every enum value, so each category must already have a list, as CreateBasic
      // guarantees.
      foreach (CityImprovementType type in Enum.GetValues(typeof(CityImprovementType)))
      {
        List<ProgressCard> cards = GetCategoryList(type);
        rng.ShuffleList(ref cards);
      }
    }

    public ProgressCard GetTopElement(CityImprovementType categoryType)
    {
      return GetTopElementWithOffset(categoryType, 0);
    }

    public ProgressCard GetTopElementWithOffset(CityImprovementType categoryType, int offset)
    {
      // Offset 0 means the top card at Count - 1, offset 1 the card just below it; past the bottom
      // the result is null instead of an exception.
      int index = GetCategoryList(categoryType).Count - 1 - offset;
      if (index < 0) return null;
      return GetCategoryList(categoryType)[index];
    }

    public void RemoveTopElement(CityImprovementType categoryType)
    {
      RemoveTopElementWithOffset(categoryType, 0);
    }

    public void RemoveTopElementWithOffset(CityImprovementType categoryType, int offset)
    {
      int index = GetCategoryList(categoryType).Count - 1 - offset;
      // Out-of-range indexes from either side are ignored, so removing from an empty stack does
      // nothing.
      if (index < 0 || index >= GetCategoryList(categoryType).Count) return;
      GetCategoryList(categoryType).RemoveAt(index);
    }

    public List<ProgressCard> GetCategoryList(CityImprovementType categoryType)
    {
      return Stacks[categoryType];
    }

    public List<ProgressCard> GetCategoryListCopy(CityImprovementType categoryType)
    {
      // Shallow copy: changing the returned list leaves the stack alone, but the card objects are
      // shared.
      List<ProgressCard> copy = new List<ProgressCard>(Stacks[categoryType]);
      return copy;
    }

    public static ProgressCardStacks CreateEmpty()
    {
      return new ProgressCardStacks()
      {
        Stacks = new Dictionary<CityImprovementType, List<ProgressCard>>(),
      };
    }

    public ProgressCardStacks Copy()
    {
      return Serializer.Clone(this);
    }

    public ProgressCardStacks CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      bool isset_stacks = false;
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        switch (field.ID)
        {
          case 1:
            // The map holds the category's integer value, then a list of card structs for that
            // category.
            if (field.Type == TType.Map)
            {
              {
                Stacks = new Dictionary<CityImprovementType, List<ProgressCard>>();
                TMap _map45 = iprot.ReadMapBegin();
                for (int _i46 = 0; _i46 < _map45.Count; ++_i46)
                {
                  CityImprovementType _key47;
                  List<ProgressCard> _val48;
                  _key47 = ((CityImprovementType)iprot.ReadI32());
                  {
                    _val48 = new List<ProgressCard>();
                    TList _list49 = iprot.ReadListBegin();
                    for (int _i50 = 0; _i50 < _list49.Count; ++_i50)
                    {
                      ProgressCard _elem51;
                      _elem51 = new ProgressCard();
                      _elem51.Read(iprot);
                      _val48.Add(_elem51);
                    }
                    iprot.ReadListEnd();
                  }
                  // Uses the indexer, not Add, so a repeated key keeps the last list read instead
                  // of throwing.
                  Stacks[_key47] = _val48;
                }
                iprot.ReadMapEnd();
              }
              isset_stacks = true;
            }
            else
            {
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
      // Stacks is required: data with no map in field 1 is rejected after the struct has been
      // read.
      if (!isset_stacks)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("ProgressCardStacks");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "stacks";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.List, Stacks.Count));
        // The categories are written in the dictionary's enumeration order, and each one's cards
        // from bottom to top.
        foreach (CityImprovementType _iter52 in Stacks.Keys)
        {
          oprot.WriteI32((int)_iter52);
          {
            oprot.WriteListBegin(new TList(TType.Struct, Stacks[_iter52].Count));
            foreach (ProgressCard _iter53 in Stacks[_iter52])
            {
              _iter53.Write(oprot);
            }
            oprot.WriteListEnd();
          }
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardStacks;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Uses Thrift's collection comparison, so two separate instances with the same cards in the
      // same categories can compare equal.
      return Thrift.Collections.TCollections.Equals(Stacks, other.Stacks);
    }

    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked
      {
        hashcode = (hashcode * 397) ^ (Thrift.Collections.TCollections.GetHashCode(Stacks));
      }
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ProgressCardStacks(");
      __sb.Append(", Stacks: "); __sb.Append(Stacks);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
