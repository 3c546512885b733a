/*
 * Bundles a CardBundleModel with an int count, a modifier kind and two optional enum qualifiers,
 * and carries them over Thrift. Modify, Count and ModifierType are required, and Read throws
 * INVALID_DATA if any of them is missing. BuildType and ImprovementType are nullable and have no
 * flag, and Write sends fields 3 and 4 only when they hold a value. The optional pair also shapes
 * Equals, GetHashCode and ToString, which treat null as a value of its own or leave it out of the
 * text.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class ResourceModifyer : TAbstractBase, TBase
{

  public Cyrevio.GameLogic.Model.CardBundleModel Modify;

  public int Count;

  public Cyrevio.GameLogic.Model.CyrevioBuildCostType? BuildType;

  public Cyrevio.GameLogic.Model.CityImprovementType? ImprovementType;

  public ModifierType ModifierType;

  public ResourceModifyer()
  {
  }

  /// <summary>
  /// The constructor sets only the required fields, so BuildType and ImprovementType stay null
  /// until assigned.
  /// </summary>
  public ResourceModifyer(Cyrevio.GameLogic.Model.CardBundleModel modify, int count, ModifierType modifierType) : this()
  {
    this.Modify = modify;
    this.Count = count;
    this.ModifierType = modifierType;
  }

  public static ResourceModifyer CreateEmpty()
  {
    // Modify is filled so that Write, which calls Modify.Write, has an object to call; Count is 0
    // and both optional qualifiers are null.
    return new ResourceModifyer{ Modify = Cyrevio.GameLogic.Model.CardBundleModel.CreateEmpty()};
  }

  public ResourceModifyer Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public ResourceModifyer CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
  }

  public void Read(TProtocol iprot)
  {
    // Only the three required fields get flags, so fields 3 and 4 may be absent without error.
    bool isset_Modify = false;
    bool isset_Count = false;
    bool isset_ModifierType = false;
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
            // A new CardBundleModel reads its own nested struct, which leaves the reader at the
            // next field header.
            Modify = new Cyrevio.GameLogic.Model.CardBundleModel();
            Modify.Read(iprot);
            isset_Modify = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Count = iprot.ReadI32();
            isset_Count = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Read assigns only the fields it finds. If fields 3 or 4 are absent, an instance
            // reused for Read keeps whatever optional values it held before.
            BuildType = (Cyrevio.GameLogic.Model.CyrevioBuildCostType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            ImprovementType = (Cyrevio.GameLogic.Model.CityImprovementType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            // The cast accepts any int, including values the enum does not name.
            ModifierType = (ModifierType)iprot.ReadI32();
            isset_ModifierType = true;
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
    if (!isset_Modify)
      throw new TProtocolException(TProtocolException.INVALID_DATA);
    if (!isset_Count)
      throw new TProtocolException(TProtocolException.INVALID_DATA);
    if (!isset_ModifierType)
      throw new TProtocolException(TProtocolException.INVALID_DATA);
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("ResourceModifyer");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The field names written here are lower case, but Read matches only on field.ID, so the names
    // do not affect decoding.
    field.Name = "modify";
    field.Type = TType.Struct;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    // Modify must be non-null here, since its own Write is called directly.
    Modify.Write(oprot);
    oprot.WriteFieldEnd();
    field.Name = "count";
    field.Type = TType.I32;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32(Count);
    oprot.WriteFieldEnd();
    // Field 3 is left out when null, so the reader sees no field 3 and keeps BuildType null
    // instead of receiving a placeholder int.
    if (BuildType != null)
    {
      field.Name = "buildType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)BuildType.Value);
      oprot.WriteFieldEnd();
    }
    if (ImprovementType != null)
    {
      field.Name = "improvementType";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)ImprovementType.Value);
      oprot.WriteFieldEnd();
    }
    field.Name = "modifierType";
    field.Type = TType.I32;
    field.ID = 5;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32((int)ModifierType);
    oprot.WriteFieldEnd();
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that)
  {
    var other = that as ResourceModifyer;
    if (other == null) return false;
    if (ReferenceEquals(this, other)) return true;
    // Object.Equals on two nullable enums is true when both are null, so an absent qualifier
    // matches only another absent one.
    return System.Object.Equals(Modify, other.Modify) && System.Object.Equals(Count, other.Count) && System.Object.Equals(BuildType, other.BuildType) && System.Object.Equals(ImprovementType, other.ImprovementType) && System.Object.Equals(ModifierType, other.ModifierType);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // Modify must be non-null for hashing to succeed.
      hashcode = (hashcode * 397) ^ (Modify.GetHashCode());
      hashcode = (hashcode * 397) ^ (Count.GetHashCode());
      // A null qualifier adds 0 to the mix. Example: a Modify hash of 1, a Count of 2 and both
      // qualifiers null give 1, then 397^2 = 399, then 399*397 = 158403, then 62885991. The last
      // multiply by 397 exceeds the int range and wraps under unchecked.
      hashcode = (hashcode * 397) ^ (BuildType == null ? 0 : BuildType.GetHashCode());
      hashcode = (hashcode * 397) ^ (ImprovementType == null ? 0 : ImprovementType.GetHashCode());
      hashcode = (hashcode * 397) ^ (ModifierType.GetHashCode());
    }
    return hashcode;
  }

  public override string ToString()
  {
    StringBuilder __sb = new StringBuilder("ResourceModifyer(");
    __sb.Append(", Modify: ");
    __sb.Append(Modify== null ? "<null>" : Modify.ToString());
    __sb.Append(", Count: ");
    __sb.Append(Count);
    // Optional parts are left out of the text entirely when null, so the output shows which
    // qualifiers are set.
    if (BuildType != null)
    {
      __sb.Append(", BuildType: ");
      __sb.Append(BuildType);
    }
    if (ImprovementType != null)
    {
      __sb.Append(", ImprovementType: ");
      __sb.Append(ImprovementType);
    }
    __sb.Append(", ModifierType: ");
    __sb.Append(ModifierType);
    __sb.Append(")");
    return __sb.ToString();
  }

}
