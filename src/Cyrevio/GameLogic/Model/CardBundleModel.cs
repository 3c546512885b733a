/*
 * Keeps a hand of game cards as a list of GameCard entries, each holding either a base resource or
 * a commodity type plus an amount, and offers typed add, subtract, set and lookup on it. Every
 * typed change goes through SetAmount, which finds the first matching card and then adds, updates
 * or removes it, so a missing card reads as zero. Bundles can be merged, compared, traded between
 * two holders with Transfer, and sampled at random. A flat type index puts base resources first
 * and commodities after them, and harbor types map to base resources. The bundle also reads and
 * writes itself as a Thrift struct whose only field is the card list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Utilities;
namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CardBundleModel : TAbstractBase, TBase
  {
    /// <summary>
    /// Holds at most one entry per resource type when it is changed only through the methods here,
    /// but Read fills it as stored. The parameterless constructor leaves it null, so use
    /// CreateEmpty or the list constructor before calling any method that walks the list.
    /// </summary>
    public List<GameCard> Resources;

    public CardBundleModel() {
    }

    public CardBundleModel(List<GameCard> resources) : this() {
      this.Resources = resources;
    }

    /// <summary>
    /// Sums every card's amount, base resources and commodities together.
    /// </summary>
    public int GetTotalAmount() {
      int totalAmount = 0;
      foreach(GameCard card in this.Resources) {
        totalAmount += card.Amount;
      }
      return totalAmount;
    }

    // Universal
    public CardBundleModel AddAmount(GameCard card, int amount) {
      // Sends the card to the base or commodity overload by its Type, using only the card's
      // resource type and not its amount. Any other card type changes nothing and returns null
      // instead of this bundle.
      if (card.Type == GameCardType.BaseResource) { return this.AddAmount(card.BaseRes.Value, amount); }
      if (card.Type == GameCardType.CakResource) { return this.AddAmount(card.CakRes.Value, amount); }
      return null;
    }
    public CardBundleModel SubAmount(GameCard card, int amount) {
      if (card.Type == GameCardType.BaseResource) { return this.SubAmount(card.BaseRes.Value, amount); }
      if (card.Type == GameCardType.CakResource) { return this.SubAmount(card.CakRes.Value, amount); }
      return null;
    }
    public int GetAmount(GameCard card) {
      // A card of any other type reads as zero.
      if (card.Type == GameCardType.BaseResource) { return this.GetAmount(card.BaseRes.Value); }
      if (card.Type == GameCardType.CakResource) { return this.GetAmount(card.CakRes.Value); }
      return 0;
    }

    // BaseResource
    public CardBundleModel AddAmount(BaseResourceType type, int amount) {
      // A card that is missing counts as zero, so adding 2 to a missing Ore creates an Ore card
      // holding 2.
      return this.SetAmount(type, this.GetAmount(type) + amount);
    }
    public CardBundleModel SubAmount(BaseResourceType type, int amount) {
      // Clamps at zero: holding 3 and subtracting 5 sets 0, which removes the card instead of
      // storing a negative amount.
      return this.SetAmount(type, Math.Max(0, this.GetAmount(type) - amount));
    }
    /// <summary>
    /// Handles three cases: a new nonzero amount appends a card, zero removes an existing card, and
    /// any other nonzero value overwrites it. Zero on a missing card does nothing. Returns this
    /// bundle so calls can be chained.
    /// </summary>
    public CardBundleModel SetAmount(BaseResourceType type, int amount) {
      GameCard card = this.Get(type);
      if (card == null && amount != 0) { this.Resources.Add(GameCard.Create(type, amount)); }
      else if (card != null && amount == 0) { this.Resources.Remove(card); }
      else if (card != null && amount != 0) { card.Amount = amount; }
      return this;
    }
    public bool ContainsResource(BaseResourceType type) {
      GameCard card = this.Get(type);
      return !(card == null);
    }
    public int GetAmount(BaseResourceType type) {
      GameCard card = this.Get(type);
      if (card != null) { return card.Amount; }
      return 0;
    }
    /// <summary>
    /// Linear scan that returns the first base resource card of the type, or null. Cards whose
    /// BaseRes is unset never match.
    /// </summary>
    private GameCard Get(BaseResourceType type) {
      foreach (GameCard card in this.Resources) {
        if (card.Type == GameCardType.BaseResource && card.BaseRes.HasValue && card.BaseRes.Value == type) {
          return card;
        }
      }
      return null;
    }

    // CakResource
    public int GetOnlyBaseResourceAmount()
    {
      // Counts only the five named base types, so commodities and any other base enum values are
      // left out.
      return GetAmount(BaseResourceType.Brick) + GetAmount(BaseResourceType.Grain) + GetAmount(BaseResourceType.Lumber) + GetAmount(BaseResourceType.Ore) + GetAmount(BaseResourceType.Wool);
    }

    public CardBundleModel AddAmount(CakResourceType type, int amount) {
      return this.SetAmount(type, this.GetAmount(type) + amount);
    }
    public CardBundleModel SubAmount(CakResourceType type, int amount) {
      return this.SetAmount(type, this.GetAmount(type) - amount);
    }
    public CardBundleModel SetAmount(CakResourceType type, int amount) {
      GameCard card = this.Get(type);
      if (card == null && amount != 0) { this.Resources.Add(GameCard.Create(type, amount)); }
      else if (card != null && amount == 0) { this.Resources.Remove(card); }
      else if (card != null && amount != 0) { card.Amount = amount; }
      return this;
    }
    public bool ContainsResource(CakResourceType type) {
      GameCard card = this.Get(type);
      return !(card == null);
    }
    public int GetAmount(CakResourceType type) {
      GameCard card = this.Get(type);
      if (card != null) { return card.Amount; }
      return 0;
    }

    public int GetTotalCommodityAmount()
    {
      return GetAmount(CakResourceType.Cloth) + GetAmount(CakResourceType.Paper) + GetAmount(CakResourceType.Coin);
    }

    /// <summary>
    /// Same first-match scan as the base resource Get, but for commodity cards.
    /// </summary>
    private GameCard Get(CakResourceType type) {
      foreach (GameCard card in this.Resources) {
        if (card.Type == GameCardType.CakResource && card.CakRes.HasValue && card.CakRes.Value == type) {
          return card;
        }
      }
      return null;
    }

    /// <summary>
    /// Draws commodities one unit at a time until it has min(commodity total, totalAmount) units.
    /// Each pass picks a random card in the whole list and skips base cards, or commodities already
    /// used up by earlier draws. Example: Cloth 2, Paper 1 and a request of 5 give max 3, so every
    /// commodity unit is taken. The bundle itself is not changed.
    /// </summary>
    public CardBundleModel GetRandomComodity(int totalAmount, FastRandom rnd) {
      var partAmount = 0;
      var retVal = CardBundleModel.CreateEmpty();
      var max = Math.Min(GetTotalCommodityAmount(), totalAmount);
      while (partAmount != max) {
        var index = rnd.Next(0, Resources.Count);
        if (Resources[index].CakRes.HasValue) {
          var chosenType = Resources[index].CakRes.Value;
          // Compares what remains after earlier picks of this type, so no type gives out more than
          // it holds.
          if (GetAmount(chosenType) - retVal.GetAmount(chosenType) > 0) {
            retVal.AddAmount(chosenType, 1);
            partAmount++; 
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// transferWant moves from right to left, then transferGive moves from left to right. Base
    /// resource subtractions clamp at zero, so a holder that is short ends at zero and the receiver
    /// still gets the full amount. Cards of other types are ignored.
    /// </summary>
    public static void Transfer(CardBundleModel left, CardBundleModel right, CardBundleModel transferWant, CardBundleModel transferGive) {
      // Move from right to left
      foreach (GameCard card in transferWant.Resources)
      {
        if (card.Type == GameCardType.BaseResource)
        {
          left.AddAmount(card.BaseRes.Value, card.Amount);
          right.SubAmount(card.BaseRes.Value, card.Amount);
        }
        else if (card.Type == GameCardType.CakResource)
        {
          left.AddAmount(card.CakRes.Value, card.Amount);
          right.SubAmount(card.CakRes.Value, card.Amount);
        }
      }

      // Move from left to right
      foreach (GameCard card in transferGive.Resources)
      {
        if (card.Type == GameCardType.BaseResource)
        {
          left.SubAmount(card.BaseRes.Value, card.Amount);
          right.AddAmount(card.BaseRes.Value, card.Amount);
        }
        else if (card.Type == GameCardType.CakResource)
        {
          left.SubAmount(card.CakRes.Value, card.Amount);
          right.AddAmount(card.CakRes.Value, card.Amount);
        }
      }
    }

    /// <summary>
    /// True when this bundle holds at least as much of every base and commodity enum value as
    /// other. Missing cards count as zero, so an empty other is always contained.
    /// </summary>
    public bool Contains(CardBundleModel other) {
      foreach (BaseResourceType type in Enum.GetValues(typeof(BaseResourceType))) {
        if (this.GetAmount(type) < other.GetAmount(type)) {
          return false;
        }
      }
      foreach (CakResourceType type in Enum.GetValues(typeof(CakResourceType))) {
        if (this.GetAmount(type) < other.GetAmount(type)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Merges by adding amounts card by card. A match needs the same card Type and an equal
    /// nullable BaseRes or CakRes.
    /// </summary>
    public void Add(CardBundleModel addedResources)
    {
      foreach (var resource in addedResources.Resources)
      {
        var card = Resources.Find(p => p.Type == resource.Type && ((resource.Type == GameCardType.BaseResource && resource.BaseRes == p.BaseRes) || (resource.Type == GameCardType.CakResource && resource.CakRes == p.CakRes)));
        if (card != null)
        {
          card.Amount += resource.Amount; 
        }
        else
        {
          // Appends a copy, so the two bundles never share a GameCard object and later changes
          // here cannot reach addedResources.
          Resources.Add(resource.Copy());
        }
      }
    }

    /// <summary>
    /// Each field is cast to int and goes through AddAmount, so a zero field adds no empty card.
    /// </summary>
    public void Add(ResourceVector vector)
    {
      this.AddAmount(BaseResourceType.Brick, (int)vector.brick);
      this.AddAmount(BaseResourceType.Wool, (int)vector.wool);
      this.AddAmount(BaseResourceType.Lumber, (int)vector.lumber);
      this.AddAmount(BaseResourceType.Grain, (int)vector.grain);
      this.AddAmount(BaseResourceType.Ore, (int)vector.ore);

      this.AddAmount(CakResourceType.Paper, (int)vector.paper);
      this.AddAmount(CakResourceType.Cloth, (int)vector.cloth);
      this.AddAmount(CakResourceType.Coin, (int)vector.coin);
    }

    /// <summary>
    /// Subtracts card by card and removes a card once it reaches zero or below. Types that are
    /// missing here are only logged and skipped, with nothing subtracted.
    /// </summary>
    public void Sub(CardBundleModel removedResourcesBundle)
    {
      foreach (var removeResource in removedResourcesBundle.Resources)
      {
        var card = Resources.Find(thisResource => thisResource.Type == removeResource.Type && ((removeResource.Type == GameCardType.BaseResource && removeResource.BaseRes == thisResource.BaseRes) || (removeResource.Type == GameCardType.CakResource && removeResource.CakRes == thisResource.CakRes)));
        if (card != null)
        {
          card.Amount -= removeResource.Amount;
          if (card.Amount <= 0)
          {
            Resources.Remove(card);
          }
        }
        else
        {
           UnityEngine.Debug.LogError("There are no Resources to substract");
        }
      }
    }

    /// <summary>
    /// Draws min(total amount, totalAmount) units without replacement, weighted by how many of each
    /// type are held. Example: Brick 3 and Cloth 1 build a pool of four entries, so the first draw
    /// is Brick with chance 3/4. Each drawn entry leaves the pool. The bundle itself is not
    /// changed.
    /// </summary>
    public CardBundleModel GetRandomResources(int totalAmount, FastRandom rnd)
    {
      var partAmount = 0;
      var retVal = CardBundleModel.CreateEmpty();
      var max = Math.Min(GetTotalAmount(), totalAmount);
      //Create sample pool, [Resource, Resource, Resource, Commodity] -> sample pool may contain multiple times the same resource type (depends of total amount per Resource type)
      List<GameCard> cardSamplePool = new List<GameCard>();
      foreach (var card in Resources)
      {
        for (int count = 0; count < card.Amount; count++)
        {
          // Adds the same card reference once per unit, and that card is only read.
          cardSamplePool.Add(card);
        }
      }
      while (partAmount != max)
      {
        var index = rnd.Next(0, cardSamplePool.Count);
        if (cardSamplePool[index].BaseRes.HasValue)
        {
          var chosenType = cardSamplePool[index].BaseRes.Value;
          retVal.AddAmount(chosenType, 1);
          partAmount++;
          cardSamplePool.RemoveAt(index);
        }
        else if(cardSamplePool[index].CakRes.HasValue)
        {
          var chosenType = cardSamplePool[index].CakRes.Value;
          retVal.AddAmount(chosenType, 1);
          partAmount++;
          cardSamplePool.RemoveAt(index);

        }
      }
      return retVal;
    }

    public static BaseResourceType GenerateRandomBaseResourceValue(FastRandom rnd)
    {
      var values = Enum.GetValues(typeof(BaseResourceType));
      // Picks among all BaseResourceType values, using rnd.Next with the value count to get an
      // array index.
      return (BaseResourceType)values.GetValue(rnd.Next(values.Length));
    }


    /// <summary>
    /// Builds a new card for the flat index and fills in how much of that type this bundle holds.
    /// It returns a fresh card, so changing it does not touch this bundle.
    /// </summary>
    public GameCard GetCardByResourceTypeIndex(int index)
    {
      GameCard card = GetSimpleCardByResourceTypeIndex(index);

      if (card.Type == GameCardType.BaseResource)
      {
        card.Amount = GetAmount(card.BaseRes.Value);
      }
      else if (card.Type == GameCardType.CakResource)
      {
        card.Amount = GetAmount(card.CakRes.Value);
      }

      return card;

    }

    /// <summary>
    /// Indexes below the number of base values map straight to a base resource, and the rest map to
    /// commodities after that count is subtracted. Example: with five base values, index 6 gives
    /// the commodity whose enum value is 1. This assumes both enums run in order from 0.
    /// </summary>
    public static GameCard GetSimpleCardByResourceTypeIndex(int index)
    {
      var baseResAmount = Enum.GetValues(typeof(BaseResourceType)).Length;
      var card = GameCard.CreateEmpty();
      if (index < baseResAmount)
      {
        card.Type = GameCardType.BaseResource;
        card.BaseRes = (BaseResourceType)index;
      }
      else
      {
        card.Type = GameCardType.CakResource;
        card.CakRes = (CakResourceType)(index - baseResAmount);
      }
      return card;

      
    }

    /// <summary>
    /// Reverses GetSimpleCardByResourceTypeIndex: base cards give their enum value, and commodities
    /// are offset by the number of base values. Any other card type returns 0, the same as the
    /// first base resource.
    /// </summary>
    public static int GetTypeIndexByCard(GameCard card)
    {
      var baseResAmount = Enum.GetValues(typeof(BaseResourceType)).Length;
      
      if (card.Type == GameCardType.BaseResource)
      {
        return (int)card.BaseRes.Value;
      }
      else if (card.Type == GameCardType.CakResource)
      {
        return (int)card.CakRes.Value + baseResAmount;

      }
      return 0;
    }
    
    /// <summary>
    /// Wraps the type in a card holding 1 only to reuse GetTypeIndexByCard.
    /// </summary>
    public static int GetTypeIndex(BaseResourceType type)
    {
      var card = GameCard.Create(type, 1);
      return GetTypeIndexByCard(card);
    }

    public static int GetTypeIndex(CakResourceType type)
    {
      var card = GameCard.Create(type, 1);
      return GetTypeIndexByCard(card);
    }

    public static BaseResourceType HarborToBaseResource(HarborType harborType)
    {
      switch (harborType)
      {
        case HarborType.Lumber:
          return BaseResourceType.Lumber;
        case HarborType.Brick:
          return BaseResourceType.Brick;
        case HarborType.Wool:
          return BaseResourceType.Wool;
        case HarborType.Grain:
          return BaseResourceType.Grain;
        case HarborType.Ore:
          return BaseResourceType.Ore;
      }

      // Any harbor type not listed, including a generic harbor, falls back to Lumber.
      return BaseResourceType.Lumber;
    }

    public static HarborType BaseResourceToHarbor(BaseResourceType resourceType)
    {
      switch (resourceType)
      {
        case BaseResourceType.Lumber:
          return HarborType.Lumber;
        case BaseResourceType.Brick:
          return HarborType.Brick;
        case BaseResourceType.Wool:
          return HarborType.Wool;
        case BaseResourceType.Grain:
          return HarborType.Grain;
        case BaseResourceType.Ore:
          return HarborType.Ore;
      }

      // A base type with no matching case maps to the generic harbor.
      return HarborType.Generic;
    }

    public ResourceVector ToResourceVector()
    {
      // Arguments follow the constructor's order: lumber, brick, wool, grain, ore, paper, cloth,
      // coin, then 0 for the last slot.
      return new ResourceVector(GetAmount(BaseResourceType.Lumber), GetAmount(BaseResourceType.Brick), GetAmount(BaseResourceType.Wool),
        GetAmount(BaseResourceType.Grain), GetAmount(BaseResourceType.Ore), GetAmount(CakResourceType.Paper), GetAmount(CakResourceType.Cloth), GetAmount(CakResourceType.Coin), 0);
    }

    /// <summary>
    /// Use this factory to get a usable bundle, because the parameterless constructor leaves
    /// Resources null.
    /// </summary>
    public static CardBundleModel CreateEmpty() {
      return new CardBundleModel()
      {
        Resources = new List<GameCard>()
      };
    }

    public CardBundleModel Copy()
    {
      // Delegates to the Thrift Serializer.Clone helper.
      return Thrift.Utilities.Serializer.Clone(this); 
    }

    public CardBundleModel CopyMeasured(ref int memoryConsumption)
    {
        // Same as Copy, but also passes the caller's counter by reference so Clone can update it.
        return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // Records whether field 1 arrived, because the card list is a required field.
      bool isset_resources = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Only field ID 1 is known. Any other ID, or ID 1 sent with a non-list type, is skipped so
        // the reader stays in step with the stream.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // Replaces any existing list instead of appending to it, and keeps the cards in
                // stream order with no merging of duplicate types.
                Resources = new List<GameCard>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  GameCard _elem2 = new GameCard();
                  _elem2.Read(iprot);
                  Resources.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
              isset_resources = true;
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
      // A struct that ends without field 1 throws INVALID_DATA after the whole struct has been
      // read.
      if (!isset_resources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CardBundleModel");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "resources";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Always writes field 1 with the current count, so Resources must not be null here.
        oprot.WriteListBegin(new TList(TType.Struct, Resources.Count));
        foreach (GameCard _iter3 in Resources)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CardBundleModel;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Bundles are equal when TCollections finds their card lists equal. Two different instances
      // compare only by content.
      return TCollections.Equals(Resources, other.Resources);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Folds the list hash into a start value of 0, so the result equals the list hash.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Resources));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CardBundleModel(");
      // The text comes out as "CardBundleModel(, Resources: " followed by the list object's own
      // ToString.
      __sb.Append(", Resources: ");
      __sb.Append(Resources);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
