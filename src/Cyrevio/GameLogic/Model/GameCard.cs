/*
 * A single card entry that holds a base resource, a city-and-knights resource, a development card,
 * a progress card or a wildcard. Type chooses which payload field is meaningful, and Amount gives
 * how many copies the entry stands for. The typed Create overloads set Type, Amount and the one
 * matching payload. IsSameAs compares only the kind and payload type, while Equals compares every
 * field. Localization keys are built from the payload's enum name, and the class reads and writes
 * itself as a Thrift struct with three required integer fields and four optional payload fields.
 */
using System;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// Container of game cards. Can have a type of devCard, progressCard or resource and also can have multiple instances of the object.
  /// </summary>
  [Serializable]
  public class GameCard : TBase
  {
    /// <summary>
    /// Selects which payload field below is in use; IsSameAs, GetLabelKey and GetDescKey read the
    /// payload named by it.
    /// </summary>
    public GameCardType Type;

    /// <summary>
    /// Number of copies this entry stands for; the Create overloads default it to 1.
    /// </summary>
    public int Amount;

    /// <summary>
    /// Only the three-argument constructor sets this; the Create overloads and CreateEmpty leave it
    /// at 0.
    /// </summary>
    public int Id;

    /// <summary>
    /// Payload for Type DevelopmentCard; it is null for other types and is then not written.
    /// </summary>
    public DevelopmentCard AsDevelopmentCard;

    /// <summary>
    /// Payload for Type BaseResource. It is nullable so its absence can be told apart from every
    /// enum value and left out of the serialized form.
    /// </summary>
    public BaseResourceType? BaseRes;

    /// <summary>
    /// Same as BaseRes, for Type CakResource.
    /// </summary>
    public CakResourceType? CakRes;

    /// <summary>
    /// Payload for Type ProgressCard; it is null otherwise and is then not written.
    /// </summary>
    public ProgressCard AsProgressCard;

    public GameCard()
    {
    }

    /// <summary>
    /// Sets only the header fields and no payload, so the caller must fill the one matching the
    /// given type.
    /// </summary>
    public GameCard(GameCardType type, int amount, int id) : this()
    {
      this.Type = type;
      this.Amount = amount;
      this.Id = id;
    }

    /// <summary>
    /// Creates a GameCard container with base resource.
    /// </summary>
    public static GameCard Create(BaseResourceType type, int amount = 1)
    {
      // Leaves Id at 0 and all other payloads null, so only BaseRes is written besides the header.
      var result = new GameCard();
      result.Type = GameCardType.BaseResource;
      result.Amount = amount;
      result.BaseRes = type;
      return result;
    }

    /// <summary>
    /// Creates a GameCard container with CaK(city and knights) resource.
    /// </summary>
    public static GameCard Create(CakResourceType type, int amount = 1)
    {
      var result = new GameCard();
      result.Type = GameCardType.CakResource;
      result.Amount = amount;
      result.CakRes = type;
      return result;
    }

    /// <summary>
    /// Creates a GameCard container with development card.
    /// </summary>
    public static GameCard Create(DevelopmentCard card, int amount = 1)
    {
      var result = new GameCard();
      result.Type = GameCardType.DevelopmentCard;
      result.Amount = amount;
      result.AsDevelopmentCard = card;
      return result;
    }

    /// <summary>
    /// Creates a GameCard container with progress card.
    /// </summary>
    public static GameCard Create(ProgressCard card, int amount = 1)
    {
      var result = new GameCard();
      result.Type = GameCardType.ProgressCard;
      result.Amount = amount;
      result.AsProgressCard = card;
      return result;
    }

    /// <summary>
    /// Creates a GameCard container with wildcard card.
    /// </summary>
    public static GameCard CreateWildcard(int amount = 1)
    {
      // Wildcards carry no payload, so only Type and Amount are set.
      var result = new GameCard();
      result.Type = GameCardType.Wildcard;
      result.Amount = amount;
      return result;
    }

    /// <summary>
    /// Gets a value indicating whether the card semantically is the same than this.
    /// </summary>
    public bool IsSameAs(GameCard card)
    {
      // Matches when both cards have the same Type and the same kind within it, ignoring Amount
      // and Id. For example, two base resource cards of one resource with amounts 1 and 3 match.
      // Wildcard has no clause here and never matches, not even another Wildcard. Each card must
      // carry the payload for its Type: reading Value of an unset nullable throws
      // InvalidOperationException, and a null card object throws NullReferenceException.
      if (card.Type == this.Type &&
          ((card.Type == GameCardType.BaseResource && card.BaseRes.Value == this.BaseRes.Value) ||
            (card.Type == GameCardType.CakResource && card.CakRes.Value == this.CakRes.Value) ||
            (card.Type == GameCardType.DevelopmentCard && card.AsDevelopmentCard.CardType == this.AsDevelopmentCard.CardType) ||
            (card.Type == GameCardType.ProgressCard && card.AsProgressCard.CardType == this.AsProgressCard.CardType)))
          return true;

      return false;
    }

    /// <summary>
    /// Gets the localization key of the card.
    /// </summary>
    public string GetLabelKey()
    {
      // Resource and progress card keys use the lower-cased enum name, while the development card
      // key keeps the enum name's casing. Entries in the localization table must match these
      // forms.
      switch (Type)
      {
        case GameCardType.BaseResource: return "ingame_labels_" + this.BaseRes.ToString().ToLower();
        case GameCardType.CakResource: return "ingame_labels_" + this.CakRes.ToString().ToLower();
        case GameCardType.DevelopmentCard: return "ingame_devcard_label_" + this.AsDevelopmentCard.CardType.ToString();
        case GameCardType.ProgressCard: return "ingame_progresscard_label_" + this.AsProgressCard.CardType.ToString().ToLower();
      }
      // Reached for Wildcard or any other type not listed above, since these have no label key.
      throw new System.Exception("Not handled GamCard Type for GetLabelKey!");
    }

    /// <summary>
    /// Gets the localization key of the description.
    /// </summary>
    public string GetDescKey()
    {
      // Only development and progress cards have descriptions. As in GetLabelKey, only the
      // progress card name is lower-cased.
      switch (Type)
      {
        case GameCardType.DevelopmentCard: return "ingame_devcard_" + this.AsDevelopmentCard.CardType.ToString();
        case GameCardType.ProgressCard: return "ingame_progresscard_" + this.AsProgressCard.CardType.ToString().ToLower();
      }
      throw new System.Exception("Not handled GamCard Type for GetDescKey!");
    }

    /// <summary>
    /// Type, Amount and Id keep their default values, and every payload stays null.
    /// </summary>
    public static GameCard CreateEmpty()
    {
      var result = new GameCard();
      return result;
    }

    public GameCard Copy()
    {
      return Thrift.Utilities.Serializer.Clone<GameCard>(this);
    }

    public GameCard CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone<GameCard>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // The three header fields are required and are checked after the struct end. Payload fields
      // 100 to 400 are optional and stay null when absent.
      bool isset_Type = false;
      bool isset_Amount = false;
      bool isset_Id = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Unknown field IDs, and known IDs with an unexpected wire type, are skipped so later
        // fields still line up.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              // The integer is cast to the enum without a range check, so a value with no named
              // member is kept as it is.
              Type = (GameCardType)iprot.ReadI32();
              isset_Type = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Amount = iprot.ReadI32();
              isset_Amount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Id = iprot.ReadI32();
              isset_Id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 100:
            if (field.Type == TType.Struct) {
              AsDevelopmentCard = new DevelopmentCard();
              AsDevelopmentCard.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 200:
            if (field.Type == TType.I32) {
              BaseRes = (BaseResourceType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 300:
            if (field.Type == TType.I32) {
              CakRes = (CakResourceType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 400:
            if (field.Type == TType.Struct) {
              AsProgressCard = new ProgressCard();
              AsProgressCard.Read(iprot);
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
      if (!isset_Type)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Amount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GameCard");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
      field.Name = "amount";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Amount);
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      // Payload fields are written only when set, so after a round trip Read leaves the absent
      // ones null.
      if (AsDevelopmentCard != null) {
        field.Name = "asDevelopmentCard";
        field.Type = TType.Struct;
        field.ID = 100;
        oprot.WriteFieldBegin(field);
        AsDevelopmentCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (BaseRes != null && BaseRes != null) {
        field.Name = "baseRes";
        field.Type = TType.I32;
        field.ID = 200;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)BaseRes);
        oprot.WriteFieldEnd();
      }
      if (CakRes != null && CakRes != null) {
        field.Name = "cakRes";
        field.Type = TType.I32;
        field.ID = 300;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)CakRes);
        oprot.WriteFieldEnd();
      }
      if (AsProgressCard != null) {
        field.Name = "asProgressCard";
        field.Type = TType.Struct;
        field.ID = 400;
        oprot.WriteFieldBegin(field);
        AsProgressCard.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Unlike IsSameAs, every field counts here, including Amount and Id, so two otherwise
    /// identical cards with different amounts are unequal.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as GameCard;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(Type, other.Type)
      && System.Object.Equals(Amount, other.Amount)
      && System.Object.Equals(Id, other.Id)
      && System.Object.Equals(AsDevelopmentCard, other.AsDevelopmentCard)
      && System.Object.Equals(BaseRes, other.BaseRes)
      && System.Object.Equals(CakRes, other.CakRes)
      && System.Object.Equals(AsProgressCard, other.AsProgressCard);
    }

    public override int GetHashCode() {
      unchecked {
        // Null payloads contribute 0, so hashing never dereferences a missing payload. Field order
        // matters to the result, because each step multiplies the previous value by 397 before the
        // XOR.
        int hashcode = 0;
        hashcode = (hashcode * 397) ^ Type.GetHashCode();
        hashcode = (hashcode * 397) ^ Amount.GetHashCode();
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        hashcode = (hashcode * 397) ^ (AsDevelopmentCard == null ? 0 : AsDevelopmentCard.GetHashCode());
        hashcode = (hashcode * 397) ^ (BaseRes == null ? 0 : BaseRes.GetHashCode());
        hashcode = (hashcode * 397) ^ (CakRes == null ? 0 : CakRes.GetHashCode());
        hashcode = (hashcode * 397) ^ (AsProgressCard == null ? 0 : AsProgressCard.GetHashCode());
        return hashcode;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("GameCard(");
      __sb.Append(", Type: ");
      __sb.Append(Type);
      __sb.Append(", Amount: ");
      __sb.Append(Amount);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      // Optional payloads are listed only when set, so the output shows only the fields in use.
      if (AsDevelopmentCard != null) {
        __sb.Append(", AsDevelopmentCard: ");
        __sb.Append(AsDevelopmentCard == null ? "<null>" : AsDevelopmentCard.ToString());
      }
      if (BaseRes != null) {
        __sb.Append(", BaseRes: ");
        __sb.Append(BaseRes);
      }
      if (CakRes != null) {
        __sb.Append(", CakRes: ");
        __sb.Append(CakRes);
      }
      if (AsProgressCard != null) {
        __sb.Append(", AsProgressCard: ");
        __sb.Append(AsProgressCard == null ? "<null>" : AsProgressCard.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
