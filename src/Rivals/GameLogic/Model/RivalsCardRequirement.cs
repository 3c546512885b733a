/*
 * Holds the conditions a card must meet to be playable, as one combining mode plus six
 * collections, and moves them to and from a Thrift protocol. Write always emits all seven fields,
 * as IDs 1 to 7 in order followed by a stop marker, and needs every collection to be non-null.
 * Read accepts the fields in any order and skips unknown IDs. It throws unless all seven arrive
 * with their expected wire type. Copy and CopyMeasured hand the whole instance to
 * Serializer.Clone. Equals and GetHashCode work field by field, so instances with equal contents
 * match.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Utilities;
using Thrift.Collections;
using Thrift;

namespace Rivals.GameLogic.Model {
  /// <summary>
  /// Describes the requirements a card has to satisfy to be playable.
  /// </summary>
  [Serializable]
  public class RivalsCardRequirement : TAbstractBase, TBase
  {
    /// <summary>
    /// Determines how the requirements are combined.
    /// </summary>
    public RivalsRequirementsConjuction Conjuction;
    /// <summary>
    /// Requires the player to have specific card attributes with the specified minimum values.
    /// </summary>
    public Dictionary<RivalsCardAttribute, int> RequiredAttributes;
    /// <summary>
    /// Requires the player to have specific cards with certain rotations on the board.
    /// </summary>
    public List<RivalsCardIDAndRotationState> RequiredCardsWithMinimumRotation;
    /// <summary>
    /// Keyed by card category with one int per entry. It is sent as field 4, a map of I32 keys to
    /// I32 values, and Read rejects a stream that lacks it.
    /// </summary>
    public Dictionary<RivalsCardCategory, int> RequiredCardsOfCategory;
    /// <summary>
    /// Kept as a list, so entries may repeat and keep their wire order. It is sent as field 5, a
    /// list of I32 enum values, and Read requires it.
    /// </summary>
    public List<RivalsAdvantageTokens> RequiredAdvantageTokens;
    /// <summary>
    /// Requires the card attributes of the player's targeted card to be greater than the ones of the opponent's targeted card.
    /// </summary>
    public List<RivalsCardAttribute> RequiredMoreThanEnemyAttributes;
    /// <summary>
    /// Requires the card attributes of the player's targeted card to be lower than the ones of the opponent's targeted card.
    /// </summary>
    public List<RivalsCardAttribute> RequiredLessThanEnemyAttributes;

    /// <summary>
    /// Leaves every collection null and Conjuction at its enum default. Write reads each
    /// collection's Count, so it cannot run on such an instance until all six collections are
    /// assigned; CreateEmpty or a successful Read gives a writable instance.
    /// </summary>
    public RivalsCardRequirement() {
    }

    /// <summary>
    /// Stores the given references as they are, so the caller and this instance share the same
    /// collections and later changes through either one show in both. Passing null for any
    /// collection makes a later Write fail when it reads Count.
    /// </summary>
    public RivalsCardRequirement(RivalsRequirementsConjuction conjuction, Dictionary<RivalsCardAttribute, int> requiredAttributes, List<RivalsCardIDAndRotationState> requiredCardsWithMinimumRotation, Dictionary<RivalsCardCategory, int> requiredCardsOfCategory, List<RivalsAdvantageTokens> requiredAdvantageTokens, List<RivalsCardAttribute> requiredMoreThanEnemyAttributes, List<RivalsCardAttribute> requiredLessThanEnemyAttributes) : this() {
      this.Conjuction = conjuction;
      this.RequiredAttributes = requiredAttributes;
      this.RequiredCardsWithMinimumRotation = requiredCardsWithMinimumRotation;
      this.RequiredCardsOfCategory = requiredCardsOfCategory;
      this.RequiredAdvantageTokens = requiredAdvantageTokens;
      this.RequiredMoreThanEnemyAttributes = requiredMoreThanEnemyAttributes;
      this.RequiredLessThanEnemyAttributes = requiredLessThanEnemyAttributes;
    }

    /// <summary>
    /// Gives every collection an empty instance so Write can run at once. It then writes six empty
    /// containers, while Conjuction keeps its default value.
    /// </summary>
    public static RivalsCardRequirement CreateEmpty() {
      return new RivalsCardRequirement() {
        RequiredAttributes = new Dictionary<RivalsCardAttribute, int>(),
        RequiredCardsWithMinimumRotation = new List<RivalsCardIDAndRotationState>(),
        RequiredCardsOfCategory = new Dictionary<RivalsCardCategory, int>(),
        RequiredAdvantageTokens = new List<RivalsAdvantageTokens>(),
        RequiredMoreThanEnemyAttributes = new List<RivalsCardAttribute>(),
        RequiredLessThanEnemyAttributes = new List<RivalsCardAttribute>()
      };
    }
    public RivalsCardRequirement Copy() {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// The counter is passed by reference so the clone can add its memory use to the caller's own
    /// variable.
    /// </summary>
    public RivalsCardRequirement CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fills this instance by looping over fields until the Stop marker and dispatching on each
    /// field ID. Each isset flag records that its field came with the expected wire type. A field
    /// with the wrong type is skipped and its flag stays false, so the checks after ReadStructEnd
    /// throw. If an ID repeats, the later value replaces the earlier one.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_conjuction = false;
      bool isset_requiredAttributes = false;
      bool isset_requiredCardsWithMinimumRotation = false;
      bool isset_requiredCardsOfCategory = false;
      bool isset_requiredAdvantageTokens = false;
      bool isset_requiredMoreThanEnemyAttributes = false;
      bool isset_requiredLessThanEnemyAttributes = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop ends the field sequence, so the loop exits on this marker rather than on a field
        // count.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              // The int is cast to the enum without a range check, so a value with no named member
              // is kept as the raw number.
              Conjuction = (RivalsRequirementsConjuction)iprot.ReadI32();
              isset_conjuction = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                // A fresh dictionary replaces any existing one, so reading into a reused instance
                // never merges with old entries. Duplicate keys on the wire overwrite through the
                // indexer: the entries (3, 1) and then (3, 5) leave key 3 mapped to 5.
                RequiredAttributes = new Dictionary<RivalsCardAttribute, int>();
                TMap _map79 = iprot.ReadMapBegin();
                for( int _i80 = 0; _i80 < _map79.Count; _i80++)
                {
                  RivalsCardAttribute _key81;
                  int _val82;
                  _key81 = (RivalsCardAttribute)iprot.ReadI32();
                  _val82 = iprot.ReadI32();
                  RequiredAttributes[_key81] = _val82;
                }
                iprot.ReadMapEnd();
              }
              isset_requiredAttributes = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                // Each element is a nested struct that reads its own fields up to its own stop
                // marker before the next element begins.
                RequiredCardsWithMinimumRotation = new List<RivalsCardIDAndRotationState>();
                TList _list83 = iprot.ReadListBegin();
                for( int _i84 = 0; _i84 < _list83.Count; _i84++)
                {
                  RivalsCardIDAndRotationState _elem85;
                  _elem85 = new RivalsCardIDAndRotationState();
                  _elem85.Read(iprot);
                  RequiredCardsWithMinimumRotation.Add(_elem85);
                }
                iprot.ReadListEnd();
              }
              isset_requiredCardsWithMinimumRotation = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                // Follows the same replace-then-fill steps as field 2, so a repeated category key
                // keeps the last int read.
                RequiredCardsOfCategory = new Dictionary<RivalsCardCategory, int>();
                TMap _map86 = iprot.ReadMapBegin();
                for( int _i87 = 0; _i87 < _map86.Count; _i87++)
                {
                  RivalsCardCategory _key88;
                  int _val89;
                  _key88 = (RivalsCardCategory)iprot.ReadI32();
                  _val89 = iprot.ReadI32();
                  RequiredCardsOfCategory[_key88] = _val89;
                }
                iprot.ReadMapEnd();
              }
              isset_requiredCardsOfCategory = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                // Unlike the two maps, the lists append every element, so duplicates survive in
                // wire order.
                RequiredAdvantageTokens = new List<RivalsAdvantageTokens>();
                TList _list90 = iprot.ReadListBegin();
                for( int _i91 = 0; _i91 < _list90.Count; _i91++)
                {
                  RivalsAdvantageTokens _elem92;
                  _elem92 = (RivalsAdvantageTokens)iprot.ReadI32();
                  RequiredAdvantageTokens.Add(_elem92);
                }
                iprot.ReadListEnd();
              }
              isset_requiredAdvantageTokens = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                RequiredMoreThanEnemyAttributes = new List<RivalsCardAttribute>();
                TList _list93 = iprot.ReadListBegin();
                for( int _i94 = 0; _i94 < _list93.Count; _i94++)
                {
                  RivalsCardAttribute _elem95;
                  _elem95 = (RivalsCardAttribute)iprot.ReadI32();
                  RequiredMoreThanEnemyAttributes.Add(_elem95);
                }
                iprot.ReadListEnd();
              }
              isset_requiredMoreThanEnemyAttributes = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                RequiredLessThanEnemyAttributes = new List<RivalsCardAttribute>();
                TList _list96 = iprot.ReadListBegin();
                for( int _i97 = 0; _i97 < _list96.Count; _i97++)
                {
                  RivalsCardAttribute _elem98;
                  _elem98 = (RivalsCardAttribute)iprot.ReadI32();
                  RequiredLessThanEnemyAttributes.Add(_elem98);
                }
                iprot.ReadListEnd();
              }
              isset_requiredLessThanEnemyAttributes = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // An unknown field ID is skipped whole, including any nested containers, so a stream
          // carrying extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Every field is required: a stream that lacks one, or carries it under the wrong type, is
      // rejected only after the whole struct has been consumed. The fields read before the throw
      // stay assigned on this instance.
      if (!isset_conjuction)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredAttributes)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredCardsWithMinimumRotation)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredCardsOfCategory)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredAdvantageTokens)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredMoreThanEnemyAttributes)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_requiredLessThanEnemyAttributes)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes all seven fields without any null checks and reuses one TField, whose name, type and
    /// ID are reset before each WriteFieldBegin. Each collection must be non-null, because its
    /// Count goes into the container header.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsCardRequirement");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "conjuction";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Conjuction);
      oprot.WriteFieldEnd();
      field.Name = "requiredAttributes";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header states the key type, the value type and the count before any pair is written.
        // The dictionary must therefore not change during the loop, and pairs go out in its
        // enumeration order.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, RequiredAttributes.Count));
        foreach (RivalsCardAttribute _iter99 in RequiredAttributes.Keys)
        {
          oprot.WriteI32((int)_iter99);
          oprot.WriteI32(RequiredAttributes[_iter99]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "requiredCardsWithMinimumRotation";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The element type is Struct, so each element writes its own field sequence and stop
        // marker inside the list.
        oprot.WriteListBegin(new TList(TType.Struct, RequiredCardsWithMinimumRotation.Count));
        foreach (RivalsCardIDAndRotationState _iter100 in RequiredCardsWithMinimumRotation)
        {
          _iter100.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "requiredCardsOfCategory";
      field.Type = TType.Map;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, RequiredCardsOfCategory.Count));
        foreach (RivalsCardCategory _iter101 in RequiredCardsOfCategory.Keys)
        {
          oprot.WriteI32((int)_iter101);
          oprot.WriteI32(RequiredCardsOfCategory[_iter101]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "requiredAdvantageTokens";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, RequiredAdvantageTokens.Count));
        foreach (RivalsAdvantageTokens _iter102 in RequiredAdvantageTokens)
        {
          oprot.WriteI32((int)_iter102);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "requiredMoreThanEnemyAttributes";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, RequiredMoreThanEnemyAttributes.Count));
        foreach (RivalsCardAttribute _iter103 in RequiredMoreThanEnemyAttributes)
        {
          oprot.WriteI32((int)_iter103);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "requiredLessThanEnemyAttributes";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, RequiredLessThanEnemyAttributes.Count));
        foreach (RivalsCardAttribute _iter104 in RequiredLessThanEnemyAttributes)
        {
          oprot.WriteI32((int)_iter104);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // The stop marker is what ends the field loop in Read on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns false for null or for an object of another type, and true at once for the same
    /// reference. Otherwise Conjuction must be equal and each of the six collections must equal its
    /// counterpart under TCollections.Equals.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as RivalsCardRequirement;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(Conjuction, other.Conjuction) && Thrift.Collections.TCollections.Equals(RequiredAttributes, other.RequiredAttributes) && Thrift.Collections.TCollections.Equals(RequiredCardsWithMinimumRotation, other.RequiredCardsWithMinimumRotation) && Thrift.Collections.TCollections.Equals(RequiredCardsOfCategory, other.RequiredCardsOfCategory) && Thrift.Collections.TCollections.Equals(RequiredAdvantageTokens, other.RequiredAdvantageTokens) && Thrift.Collections.TCollections.Equals(RequiredMoreThanEnemyAttributes, other.RequiredMoreThanEnemyAttributes) && Thrift.Collections.TCollections.Equals(RequiredLessThanEnemyAttributes, other.RequiredLessThanEnemyAttributes);
    }

    /// <summary>
    /// Instances that are equal under Equals must give equal hashes, so this combines exactly the
    /// seven fields Equals compares, in declaration order. Each step multiplies the running value
    /// by 397 and XORs in the next hash, and unchecked lets the product wrap on overflow.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int result = 0;
        result = (result * 397) ^ Conjuction.GetHashCode();
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredAttributes);
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredCardsWithMinimumRotation);
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredCardsOfCategory);
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredAdvantageTokens);
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredMoreThanEnemyAttributes);
        result = (result * 397) ^ Thrift.Collections.TCollections.GetHashCode(RequiredLessThanEnemyAttributes);
        return result;
      }
    }

    /// <summary>
    /// Each collection is appended through StringBuilder.Append(object), which uses the
    /// collection's own ToString. For Dictionary and List that prints the type name, not the
    /// entries.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("RivalsCardRequirement(");
      __sb.Append(", Conjuction: ");
      __sb.Append(Conjuction);
      __sb.Append(", RequiredAttributes: ");
      __sb.Append(RequiredAttributes);
      __sb.Append(", RequiredCardsWithMinimumRotation: ");
      __sb.Append(RequiredCardsWithMinimumRotation);
      __sb.Append(", RequiredCardsOfCategory: ");
      __sb.Append(RequiredCardsOfCategory);
      __sb.Append(", RequiredAdvantageTokens: ");
      __sb.Append(RequiredAdvantageTokens);
      __sb.Append(", RequiredMoreThanEnemyAttributes: ");
      __sb.Append(RequiredMoreThanEnemyAttributes);
      __sb.Append(", RequiredLessThanEnemyAttributes: ");
      __sb.Append(RequiredLessThanEnemyAttributes);
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
