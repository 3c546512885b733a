/*
 * Stores a required target amount and two optional lists of region cards, possible and chosen, and
 * moves them through a Thrift protocol as fields 1 to 3. Write always emits the amount and emits
 * each list only when it is non-null. Read rebuilds each list from its element count, and throws
 * after the struct if the amount never came. CreateEmpty returns both lists as empty, so its
 * output holds all three fields. Equality and hashing cover the amount and the lists' contents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOPMineralMiningRegions : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  public int TargetAmount;
  public List<RivalsCardData> PossibleRegions;
  public List<RivalsCardData> ChosenRegions;

  public EOPMineralMiningRegions() {
  }

  /// <summary>
  /// Only the required amount is set; the lists stay null, and Write then leaves them out.
  /// </summary>
  public EOPMineralMiningRegions(int targetAmount) : this() {
    this.TargetAmount = targetAmount;
  }

  public static EOPMineralMiningRegions CreateEmpty()
  {
    EOPMineralMiningRegions ret = new EOPMineralMiningRegions();
    ret.PossibleRegions = new List<RivalsCardData>();
    ret.ChosenRegions = new List<RivalsCardData>();
    return ret;
  }

  public EOPMineralMiningRegions Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  public EOPMineralMiningRegions CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    // Stays false if field 1 is missing or arrives with a type other than I32.
    bool isset_TargetAmount = false;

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
          if (field.Type == TType.I32) {
            // Overwrites the amount each time field 1 appears, so a repeated field keeps the last
            // value.
            TargetAmount = iprot.ReadI32();
            isset_TargetAmount = true;
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // A list count of 0 still leaves an empty, non-null list, which differs from the
              // field being absent.
              PossibleRegions = new List<RivalsCardData>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                RivalsCardData _elem2;
                _elem2 = new RivalsCardData();
                _elem2.Read(iprot);
                PossibleRegions.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // Built fresh from the stream, so chosen regions from a previous state are not
              // carried over.
              ChosenRegions = new List<RivalsCardData>();
              Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
              for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
              {
                RivalsCardData _elem5;
                _elem5 = new RivalsCardData();
                _elem5.Read(iprot);
                ChosenRegions.Add(_elem5);
              }
              iprot.ReadListEnd();
            }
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

    // Only the amount is required; missing lists are accepted and simply stay as they were.
    if (!isset_TargetAmount)
      throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOPMineralMiningRegions");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    field.Name = "targetAmount";
    field.Type = TType.I32;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    // Written even when 0, so a round trip always passes Read's required check.
    oprot.WriteI32(TargetAmount);
    oprot.WriteFieldEnd();
    if (PossibleRegions != null) {
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter6 in PossibleRegions)
        {
          _iter6.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ChosenRegions != null) {
      field.Name = "chosenRegions";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, ChosenRegions.Count));
        foreach (RivalsCardData _iter7 in ChosenRegions)
        {
          _iter7.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOPMineralMiningRegions;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // The amount is compared by value and the lists by content; differing in any one of the three
    // makes the instances unequal.
    return System.Object.Equals(TargetAmount, other.TargetAmount)
      && TCollections.Equals(PossibleRegions, other.PossibleRegions)
      && TCollections.Equals(ChosenRegions, other.ChosenRegions);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // Example: TargetAmount 2 with both lists null gives 2, then 2*397 = 794, then 794*397 =
      // 315218.
      hashcode = (hashcode * 397) ^ (TargetAmount.GetHashCode());
      hashcode = (hashcode * 397) ^ (PossibleRegions == null ? 0 : TCollections.GetHashCode(PossibleRegions));
      hashcode = (hashcode * 397) ^ (ChosenRegions == null ? 0 : TCollections.GetHashCode(ChosenRegions));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOPMineralMiningRegions(");
    // The amount is always printed, and the lists only when they are non-null.
    __sb.Append(", TargetAmount: ");
    __sb.Append(TargetAmount);
    if (PossibleRegions != null){
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
    }
    if (ChosenRegions != null){
      __sb.Append(", ChosenRegions: ");
      __sb.Append(ChosenRegions);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
