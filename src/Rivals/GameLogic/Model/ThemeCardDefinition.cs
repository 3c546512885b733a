/*
 * Describes one theme card type by its theme set, card id and an optional target stack, and moves
 * it through a Thrift protocol. The CreateCard factories build on CreateEmpty; the three-argument
 * overload reuses the two-argument one and then sets TargetStack. Read requires field IDs 1
 * (ThemeSet) and 2 (Id) and treats ID 3 (TargetStack) as optional, mirroring Write, which omits
 * TargetStack when it is null.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Rivals.GameLogic.Model
{
  /// <summary>
  /// A ThemeCardDefinition defines cards that can be played in the HandActionPhase of the Base game.
  /// Players have a current hand of ThemeCardInstances and may play them.
  /// Each such instance is based on a ThemeCardDefinition.
  /// Every ThemeCardDefinition adds a special action that is provided by playing the card.
  /// </summary>
  [Serializable]
  public class ThemeCardDefinition : TAbstractBase, TBase
  {

    public RivalsThemeSetTypes ThemeSet;

    public RivalsCardIds Id;

    /// <summary>
    /// Null when the card targets no stack, and in that case Write and ToString leave it out.
    /// </summary>
    public StackType? TargetStack;

    /// <summary>
    /// Leaves ThemeSet and Id at their enum default of 0 and TargetStack null.
    /// </summary>
    public ThemeCardDefinition() {
    }

    public ThemeCardDefinition(RivalsThemeSetTypes themeSet, RivalsCardIds id) : this() {
      this.ThemeSet = themeSet;
      this.Id = id;
    }
  
  /// <summary>
  /// Creates a card instance with the given ID and type.
  /// TargetStack stays empty.
  /// </summary>
  public static ThemeCardDefinition CreateCard(RivalsCardIds id, RivalsThemeSetTypes type)
  {
    var result = CreateEmpty();
    result.Id = id;
    result.ThemeSet = type;
    return result;
  }

  /// <summary>
  /// Creates a card instance with the given ID,type and targets the given stack.
  /// </summary>
  public static ThemeCardDefinition CreateCard(RivalsCardIds id, RivalsThemeSetTypes type, StackType stack)
  {
    // Reuses the two-argument factory, so the two overloads differ only in TargetStack.
    var result = CreateCard(id, type);
    result.TargetStack = stack;
    return result;
  }
  
  public static ThemeCardDefinition CreateEmpty()
  {
    var result = new ThemeCardDefinition();
    return result;
  }

    public ThemeCardDefinition Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ThemeCardDefinition CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Fields with a wrong wire type and unknown fields are skipped. TargetStack is not reset
    /// first, so a stream without field 3 leaves its earlier value in place.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_themeSet = false;
      bool isset_id = false;
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              ThemeSet = (RivalsThemeSetTypes)iprot.ReadI32();
              isset_themeSet = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Id = (RivalsCardIds)iprot.ReadI32();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              TargetStack = (StackType)iprot.ReadI32();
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
      // If either required field is missing, or was skipped because of a wrong wire type, the read
      // fails with INVALID_DATA.
      if (!isset_themeSet)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ThemeCardDefinition");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "themeSet";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)ThemeSet);
      oprot.WriteFieldEnd();
      field.Name = "id";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Id);
      oprot.WriteFieldEnd();
      // TargetStack is written as its integer value, and Read casts that value back to StackType.
      if (TargetStack != null) {
        field.Name = "targetStack";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)TargetStack);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ThemeCardDefinition;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Two definitions with the same set and id are not equal when only one of them has a null
      // TargetStack.
      return System.Object.Equals(ThemeSet, other.ThemeSet)
        && System.Object.Equals(Id, other.Id)
        && System.Object.Equals(TargetStack, other.TargetStack);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ThemeSet.GetHashCode();
        hashcode = (hashcode * 397) ^ Id.GetHashCode();
        // A null TargetStack hashes to 0, and unchecked lets the 397-multiplied value wrap on
        // overflow.
        hashcode = (hashcode * 397) ^ (TargetStack.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ThemeCardDefinition(");
      __sb.Append(", ThemeSet: ");
      __sb.Append(ThemeSet);
      __sb.Append(", Id: ");
      __sb.Append(Id);
      if (TargetStack != null) {
        __sb.Append(", TargetStack: ");
        __sb.Append(TargetStack);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
