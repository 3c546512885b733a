/*
 * Describes one card type of the Rivals game and reads and writes it in the Thrift binary layout
 * that the field IDs below define. The ID, placing type, category, unique flag and dice production
 * value are required: the five-argument constructor sets them, Write always emits them, and Read
 * throws if any one is absent. The cost, attribute, description, skill and requirement members are
 * optional: they stay null until Read finds their field, and Write skips them when null. The
 * helper methods answer rules questions from the category, placing type and skills alone, and
 * CardCategoryToStackType maps a category to the stack the card belongs to.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Collections;
using Thrift.Utilities;
using System.Linq;

namespace Rivals.GameLogic.Model
{
  [System.Serializable]
  public class RivalsGameCardDefinition : TAbstractBase, TBase {
    /// <summary>
    /// Required Thrift field 1, read and written as an I32 cast to and from the enum.
    /// </summary>
    public RivalsCardIds Id;

    public RivalsCardLocations PlacingType;

    public RivalsCardCategory Category;

    public bool Unique;

    /// <summary>
    /// Required field 5; unlike the enums it is written and read as a plain int with no cast.
    /// </summary>
    public int DiceProductionValue;

    /// <summary>
    /// Optional field 6, cost amount per attribute. GetTotalCosts adds up the values and needs this
    /// to be non-null.
    /// </summary>
    public Dictionary<RivalsCardAttribute, int> Costs;

    public Dictionary<RivalsCardAttribute, int> StaticAttributes;

    /// <summary>
    /// Optional field 8, a separate attribute map for each rotation state, stored as a map of maps
    /// on the wire.
    /// </summary>
    public Dictionary<RotationStates, Dictionary<RivalsCardAttribute, int>> RotationAttributes;

    public string DescriptionHeadlineLoca;

    public string DescriptionContentLoca;

    /// <summary>
    /// Optional field 100. HasSkills inspects only the entry at index 0.
    /// </summary>
    public List<RivalsCardSkillDefinition> Skills;

    public RivalsCardRequirement Requirements;

    public RivalsGameCardDefinition()
    {
    }

    /// <summary>
    /// Sets only the five required fields; every collection, string and Requirements stays null
    /// until assigned or filled by Read.
    /// </summary>
    public RivalsGameCardDefinition(RivalsCardIds id, RivalsCardLocations placingType, RivalsCardCategory category, bool unique, int diceProductionValue) : this()
    {
      this.Id = id;
      this.PlacingType = placingType;
      this.Category = category;
      this.Unique = unique;
      this.DiceProductionValue = diceProductionValue;
    }

    public StackType GetStackType()
    {
      // Throws for any category that CardCategoryToStackType has no case for.
      return CardCategoryToStackType(this.Category);
    }

    /// <summary>
    /// Adds every value in Costs, so costs of 2 and 1 under two attributes give 3. An empty map
    /// gives 0, and a null Costs throws on the Values access.
    /// </summary>
    public int GetTotalCosts()
    {
      int num = 0;
      foreach (int num2 in this.Costs.Values)
      {
        num += num2;
      }
      return num;
    }

    public bool HasSkills()
    {
      // Only the first skill decides the result: a list whose first entry is None returns false,
      // even if later entries hold real skills.
      if (this.Skills != null && this.Skills.Count > 0 && this.Skills[0].SkillID != null && this.Skills[0].SkillID != RivalsCardSkillID.None)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// True for exactly two skill IDs, the bonus-dice and trade-ship variants that target a
    /// resource.
    /// </summary>
    public static bool UseSpecialAbilityTargetResource(RivalsCardSkillID skillId)
    {
      return skillId == RivalsCardSkillID.BonusDiceAmountForTargetResource || skillId == RivalsCardSkillID.TradeShipForTargetResource;
    }

    public static bool UseSkillAddValue(RivalsCardSkillID skillId)
    {
      // Any skill other than None counts as using the add value.
      return skillId != RivalsCardSkillID.None;
    }

    public bool IsActionCard()
    {
      // Only the two Action categories count; other categories routed to the draw stack do not.
      return this.Category == RivalsCardCategory.ActionNeutral || this.Category == RivalsCardCategory.ActionOffense;
    }

    /// <summary>
    /// Nine categories share the draw stack. Road, Settlement, Region, City and Event each get
    /// their own stack, and any category without a case throws.
    /// </summary>
    public static StackType CardCategoryToStackType(RivalsCardCategory category)
    {
      switch (category)
      {
        case RivalsCardCategory.Road:
          {
            return StackType.RoadStack;
          }
        case RivalsCardCategory.Settlement:
          {
            return StackType.SettlementStack;
          }
        case RivalsCardCategory.Region:
          {
            return StackType.RegionStack;
          }
        case RivalsCardCategory.City:
          {
            return StackType.CityStack;
          }
        case RivalsCardCategory.Unit:
        case RivalsCardCategory.UnitHero:
        case RivalsCardCategory.UnitSage:
        case RivalsCardCategory.UnitShip:
        case RivalsCardCategory.UnitTradeShip:
        case RivalsCardCategory.ActionNeutral:
        case RivalsCardCategory.ActionOffense:
        case RivalsCardCategory.Building:
        case RivalsCardCategory.ExtraordinarySite:
          {
            return StackType.DrawStack;
          }
        case RivalsCardCategory.Event:
          {
            return StackType.EventStack;
          }
        default:
          {
            throw new Exception("Could not find a target stack for gameCardCategory " + category);
          }
      }
    }

    public bool IsAnyKindOfCityExpansion()
    {
      // The parish-hall placement with a city also counts as a city expansion.
      if (this.PlacingType == RivalsCardLocations.ExpansionCity)
      {
        return true;
      }
      return this.PlacingType == RivalsCardLocations.OnTopOfParishHallWithCity;
    }

    public bool IsAnyKindOfSettlementExpansion()
    {
      return this.PlacingType == RivalsCardLocations.ExpansionSettlement;
    }

    public bool IsSettlementOrCityExpansion()
    {
      // True when the card is either a settlement expansion or a city expansion.
      if (!(this.IsAnyKindOfSettlementExpansion()))
      {
        return this.IsAnyKindOfCityExpansion();
      }
      return true;
    }

    public static RivalsGameCardDefinition CreateEmpty()
    {
      // All fields keep their defaults, so Write on this object emits the five required fields
      // with zero or false values and nothing else.
      RivalsGameCardDefinition result = new RivalsGameCardDefinition();
      return result;
    }

    public RivalsGameCardDefinition Copy()
    {
      return Serializer.Clone<RivalsGameCardDefinition>(this);
    }

    public RivalsGameCardDefinition CopyMeasured(ref int memoryConsumption)
    {
      // Same as Copy, but passes memoryConsumption through to Serializer.Clone so the caller can
      // read the count it produces.
      return Serializer.Clone<RivalsGameCardDefinition>(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      // Each flag marks one required field (IDs 1 to 5 in order) as seen; the checks after the
      // loop need them.
      bool flag = false;
      bool flag2 = false;
      bool flag3 = false;
      bool flag4 = false;
      bool flag5 = false;
      iprot.ReadStructBegin();
      // Reads fields in whatever order they arrive until the Stop marker that Write emits last.
      while (true)
      {
        TField tField = iprot.ReadFieldBegin();
        if (tField.Type == TType.Stop)
        {
          break;
        }
        switch (tField.ID)
        {
          case 1:
            {
              if (tField.Type == TType.I32)
              {
                this.Id = (RivalsCardIds)iprot.ReadI32();
                flag = true;
              }
              else
              {
                // A field whose wire type does not match is skipped, and its flag stays false, so
                // a mistyped required field ends in the INVALID_DATA exception.
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 2:
            {
              if (tField.Type == TType.I32)
              {
                this.PlacingType = (RivalsCardLocations)iprot.ReadI32();
                flag2 = true;
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 3:
            {
              if (tField.Type == TType.I32)
              {
                this.Category = (RivalsCardCategory)iprot.ReadI32();
                flag3 = true;
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 4:
            {
              if (tField.Type == TType.Bool)
              {
                this.Unique = iprot.ReadBool();
                flag4 = true;
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 5:
            {
              if (tField.Type == TType.I32)
              {
                this.DiceProductionValue = iprot.ReadI32();
                flag5 = true;
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 6:
            {
              if (tField.Type == TType.Map)
              {
                // A fresh dictionary replaces any earlier Costs. A key that appears twice in the
                // map is overwritten by its later value.
                this.Costs = new Dictionary<RivalsCardAttribute, int>();
                TMap tMap = iprot.ReadMapBegin();
                for (int i = 0; i < tMap.Count; i++)
                {
                  RivalsCardAttribute key = (RivalsCardAttribute)iprot.ReadI32();
                  int value = iprot.ReadI32();
                  this.Costs[key] = value;
                }
                iprot.ReadMapEnd();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 7:
            {
              if (tField.Type == TType.Map)
              {
                this.StaticAttributes = new Dictionary<RivalsCardAttribute, int>();
                TMap tMap2 = iprot.ReadMapBegin();
                for (int j = 0; j < tMap2.Count; j++)
                {
                  RivalsCardAttribute key2 = (RivalsCardAttribute)iprot.ReadI32();
                  int value2 = iprot.ReadI32();
                  this.StaticAttributes[key2] = value2;
                }
                iprot.ReadMapEnd();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 8:
            {
              if (tField.Type == TType.Map)
              {
                this.RotationAttributes = new Dictionary<RotationStates, Dictionary<RivalsCardAttribute, int>>();
                TMap tMap3 = iprot.ReadMapBegin();
                for (int k = 0; k < tMap3.Count; k++)
                {
                  RotationStates key3 = (RotationStates)iprot.ReadI32();
                  // Each rotation state has its own nested map, read fully and closed before it is
                  // stored under its state key.
                  Dictionary<RivalsCardAttribute, int> dictionary = new Dictionary<RivalsCardAttribute, int>();
                  TMap tMap4 = iprot.ReadMapBegin();
                  for (int l = 0; l < tMap4.Count; l++)
                  {
                    RivalsCardAttribute key4 = (RivalsCardAttribute)iprot.ReadI32();
                    int value3 = iprot.ReadI32();
                    dictionary[key4] = value3;
                  }
                  iprot.ReadMapEnd();
                  this.RotationAttributes[key3] = dictionary;
                }
                iprot.ReadMapEnd();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 11:
            {
              if (tField.Type == TType.String)
              {
                this.DescriptionHeadlineLoca = iprot.ReadString();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 12:
            {
              if (tField.Type == TType.String)
              {
                this.DescriptionContentLoca = iprot.ReadString();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 100:
            {
              if (tField.Type == TType.List)
              {
                this.Skills = new List<RivalsCardSkillDefinition>();
                TList tList = iprot.ReadListBegin();
                for (int m = 0; m < tList.Count; m++)
                {
              // Each list element is read as a nested struct by its own Read method.
              RivalsCardSkillDefinition item = new RivalsCardSkillDefinition();
                  item.Read(iprot);
                  this.Skills.Add(item);
                }
                iprot.ReadListEnd();
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          case 101:
            {
              if (tField.Type == TType.Struct)
              {
                // A new instance is always created, so data from an earlier Requirements object
                // does not carry over.
                this.Requirements = new RivalsCardRequirement();
                this.Requirements.Read(iprot);
              }
              else
              {
                TProtocolUtil.Skip(iprot, tField.Type);
              }
              break;
            }
          default:
            {
              // Unknown field IDs, such as 9 or 10, are skipped. Older readers can then accept
              // data that carries extra fields.
              TProtocolUtil.Skip(iprot, tField.Type);
              break;
            }
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // Checked only after the whole struct is consumed, so the stream is left positioned past
      // this struct even when the exception is thrown.
      if (!flag)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!flag2)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!flag3)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!flag4)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!flag5)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("RivalsGameCardDefinition");
      oprot.WriteStructBegin(struc);
    // One TField instance is reused, and its name, type and ID are overwritten before each
    // WriteFieldBegin.
    TField tField = new TField();
      tField.Name = "id";
      tField.Type = TType.I32;
      tField.ID = 1;
      oprot.WriteFieldBegin(tField);
      oprot.WriteI32((int)this.Id);
      oprot.WriteFieldEnd();
      tField.Name = "placingType";
      tField.Type = TType.I32;
      tField.ID = 2;
      oprot.WriteFieldBegin(tField);
      oprot.WriteI32((int)this.PlacingType);
      oprot.WriteFieldEnd();
      tField.Name = "category";
      tField.Type = TType.I32;
      tField.ID = 3;
      oprot.WriteFieldBegin(tField);
      oprot.WriteI32((int)this.Category);
      oprot.WriteFieldEnd();
      tField.Name = "unique";
      tField.Type = TType.Bool;
      tField.ID = 4;
      oprot.WriteFieldBegin(tField);
      oprot.WriteBool(this.Unique);
      oprot.WriteFieldEnd();
      tField.Name = "diceProductionValue";
      tField.Type = TType.I32;
      tField.ID = 5;
      oprot.WriteFieldBegin(tField);
      oprot.WriteI32(this.DiceProductionValue);
      oprot.WriteFieldEnd();
      // Null optional members produce no field at all, so after a round trip through Read they
      // come back null.
      if (this.Costs != null)
      {
        tField.Name = "costs";
        tField.Type = TType.Map;
        tField.ID = 6;
        oprot.WriteFieldBegin(tField);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, this.Costs.Count));
        foreach (RivalsCardAttribute key in this.Costs.Keys)
        {
          oprot.WriteI32((int)key);
          oprot.WriteI32(this.Costs[key]);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (this.StaticAttributes != null)
      {
        tField.Name = "staticAttributes";
        tField.Type = TType.Map;
        tField.ID = 7;
        oprot.WriteFieldBegin(tField);
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, this.StaticAttributes.Count));
        foreach (RivalsCardAttribute key2 in this.StaticAttributes.Keys)
        {
          oprot.WriteI32((int)key2);
          oprot.WriteI32(this.StaticAttributes[key2]);
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (this.RotationAttributes != null)
      {
        tField.Name = "rotationAttributes";
        tField.Type = TType.Map;
        tField.ID = 8;
        oprot.WriteFieldBegin(tField);
        // Declares I32 keys with map values; each value then gets its own map header sized to that
        // state's dictionary.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, this.RotationAttributes.Count));
        foreach (RotationStates key3 in this.RotationAttributes.Keys)
        {
          oprot.WriteI32((int)key3);
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, this.RotationAttributes[key3].Count));
          foreach (RivalsCardAttribute key4 in this.RotationAttributes[key3].Keys)
          {
            oprot.WriteI32((int)key4);
            oprot.WriteI32(this.RotationAttributes[key3][key4]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteMapEnd();
        oprot.WriteFieldEnd();
      }
      if (this.DescriptionHeadlineLoca != null)
      {
        tField.Name = "descriptionHeadlineLoca";
        tField.Type = TType.String;
        tField.ID = 11;
        oprot.WriteFieldBegin(tField);
        oprot.WriteString(this.DescriptionHeadlineLoca);
        oprot.WriteFieldEnd();
      }
      if (this.DescriptionContentLoca != null)
      {
        tField.Name = "descriptionContentLoca";
        tField.Type = TType.String;
        tField.ID = 12;
        oprot.WriteFieldBegin(tField);
        oprot.WriteString(this.DescriptionContentLoca);
        oprot.WriteFieldEnd();
      }
      if (this.Skills != null)
      {
        tField.Name = "skills";
        tField.Type = TType.List;
        tField.ID = 100;
        oprot.WriteFieldBegin(tField);
        // The list header gives the element count; each skill then writes its own struct.
        oprot.WriteListBegin(new TList(TType.Struct, this.Skills.Count));
        foreach (RivalsCardSkillDefinition item in this.Skills)
        {
          item.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      if (this.Requirements != null)
      {
        tField.Name = "requirements";
        tField.Type = TType.Struct;
        tField.ID = 101;
        oprot.WriteFieldBegin(tField);
        this.Requirements.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct; Read's loop depends on it to exit.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      RivalsGameCardDefinition rivalsGameCardDefinition = that as RivalsGameCardDefinition;
      if (rivalsGameCardDefinition == null)
      {
        return false;
      }
      if (object.ReferenceEquals(this, rivalsGameCardDefinition))
      {
        return true;
      }
      // Value equality over every field. The collections go through TCollections.Equals, and the
      // strings and Requirements through object.Equals.
      return object.Equals(this.Id, rivalsGameCardDefinition.Id) && object.Equals(this.PlacingType, rivalsGameCardDefinition.PlacingType) && object.Equals(this.Category, rivalsGameCardDefinition.Category) && object.Equals(this.Unique, rivalsGameCardDefinition.Unique) && object.Equals(this.DiceProductionValue, rivalsGameCardDefinition.DiceProductionValue) && TCollections.Equals(this.Costs, rivalsGameCardDefinition.Costs) && TCollections.Equals(this.StaticAttributes, rivalsGameCardDefinition.StaticAttributes) && TCollections.Equals(this.RotationAttributes, rivalsGameCardDefinition.RotationAttributes) && object.Equals(this.DescriptionHeadlineLoca, rivalsGameCardDefinition.DescriptionHeadlineLoca) && object.Equals(this.DescriptionContentLoca, rivalsGameCardDefinition.DescriptionContentLoca) && TCollections.Equals(this.Skills, rivalsGameCardDefinition.Skills) && object.Equals(this.Requirements, rivalsGameCardDefinition.Requirements);
    }

    public override int GetHashCode() {
      int hashCode = 0;
      // Multiply-then-XOR chain: the first step gives 0 * 397 ^ Id's hash, which is just Id's
      // hash, and each later field is mixed into the running value.
      hashCode = (hashCode * 397) ^ this.Id.GetHashCode();
      hashCode = (hashCode * 397) ^ this.PlacingType.GetHashCode();
      hashCode = (hashCode * 397) ^ this.Category.GetHashCode();
      hashCode = (hashCode * 397) ^ this.Unique.GetHashCode();
      hashCode = (hashCode * 397) ^ this.DiceProductionValue.GetHashCode();
      // A null member adds 0, so a null Costs and a Costs whose collection hash is 0 mix in the
      // same way.
      hashCode = (hashCode * 397) ^ ((this.Costs == null) ? 0 : TCollections.GetHashCode(this.Costs));
      hashCode = (hashCode * 397) ^ ((this.StaticAttributes == null) ? 0 : TCollections.GetHashCode(this.StaticAttributes));
      hashCode = (hashCode * 397) ^ ((this.RotationAttributes == null) ? 0 : TCollections.GetHashCode(this.RotationAttributes));
      hashCode = (hashCode * 397) ^ ((this.DescriptionHeadlineLoca == null) ? 0 : this.DescriptionHeadlineLoca.GetHashCode());
      hashCode = (hashCode * 397) ^ ((this.DescriptionContentLoca == null) ? 0 : this.DescriptionContentLoca.GetHashCode());
      hashCode = (hashCode * 397) ^ ((this.Skills == null) ? 0 : TCollections.GetHashCode(this.Skills));
      return (hashCode * 397) ^ ((this.Requirements == null) ? 0 : this.Requirements.GetHashCode());
    }

    public override string ToString() {
      StringBuilder stringBuilder = new StringBuilder("RivalsGameCardDefinition(");
      stringBuilder.Append(", Id: ");
      stringBuilder.Append(this.Id);
      stringBuilder.Append(", PlacingType: ");
      stringBuilder.Append(this.PlacingType);
      stringBuilder.Append(", Category: ");
      stringBuilder.Append(this.Category);
      stringBuilder.Append(", Unique: ");
      stringBuilder.Append(this.Unique);
      stringBuilder.Append(", DiceProductionValue: ");
      stringBuilder.Append(this.DiceProductionValue);
      // Optional members appear in the text only when they are non-null.
      if (this.Costs != null)
      {
        stringBuilder.Append(", Costs: ");
        stringBuilder.Append(this.Costs);
      }
      if (this.StaticAttributes != null)
      {
        stringBuilder.Append(", StaticAttributes: ");
        stringBuilder.Append(this.StaticAttributes);
      }
      if (this.RotationAttributes != null)
      {
        stringBuilder.Append(", RotationAttributes: ");
        stringBuilder.Append(this.RotationAttributes);
      }
      if (this.DescriptionHeadlineLoca != null)
      {
        stringBuilder.Append(", DescriptionHeadlineLoca: ");
        stringBuilder.Append(this.DescriptionHeadlineLoca);
      }
      if (this.DescriptionContentLoca != null)
      {
        stringBuilder.Append(", DescriptionContentLoca: ");
        stringBuilder.Append(this.DescriptionContentLoca);
      }
      if (this.Skills != null)
      {
        stringBuilder.Append(", Skills: ");
        stringBuilder.Append(this.Skills);
      }
      if (this.Requirements != null)
      {
        stringBuilder.Append(", Requirements: ");
        stringBuilder.Append(this.Requirements);
      }
      stringBuilder.Append(")");
      return stringBuilder.ToString();
    }
  }
}
