/*
 * Records a target integer amount together with two optional lists of RivalsCardData regions,
 * possible and chosen, and serializes them as Thrift fields 1 to 3. Only TargetAmount is required:
 * Read throws when it is absent, while missing lists stay as they were. Write always emits the
 * amount but emits each list only when it is non-null. Equals, GetHashCode and ToString also allow
 * for null lists. Copy and CopyMeasured route through Serializer.Clone.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  [Serializable]
  public class EOGGoldCacheDistributeGold : TAbstractBase, TBase
  {
    public int TargetAmount;

    public List<RivalsCardData> PossibleRegions;

    public List<RivalsCardData> ChosenRegions;

    public EOGGoldCacheDistributeGold() {
    }

    /// <summary>
    /// Sets only the amount; both lists stay null until they are assigned or read.
    /// </summary>
    public EOGGoldCacheDistributeGold(int targetAmount) : this() {
      this.TargetAmount = targetAmount;
    }

    public static EOGGoldCacheDistributeGold CreateEmpty()
    {
      // No lists are created, so an empty instance writes only field 1.
      var lhs = new EOGGoldCacheDistributeGold();
      return lhs;
    }

    public EOGGoldCacheDistributeGold Copy() {
      return Serializer.Clone<EOGGoldCacheDistributeGold>(this);
    }
    public EOGGoldCacheDistributeGold CopyMeasured( ref int memoryConsumption) {
      return Serializer.Clone<EOGGoldCacheDistributeGold>( this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // Only the amount is tracked; the list fields have no presence flag.
      bool isset_targetAmount = false;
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
              // A value of 0 counts as present; the flag, not the value, tells Read that the field
              // arrived.
              TargetAmount = iprot.ReadI32();
              isset_targetAmount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              // A new list replaces any earlier one. A list field that never appears leaves the
              // prior reference, which is null on a new instance.
              PossibleRegions = new List<RivalsCardData>();
              {
                TList _list43 = iprot.ReadListBegin();
                for( int _i44 = 0; _i44 < _list43.Count; ++_i44)
                {
                  RivalsCardData _elem45 = new RivalsCardData();
                  _elem45.Read(iprot);
                  PossibleRegions.Add(_elem45);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              ChosenRegions = new List<RivalsCardData>();
              {
                TList _list46 = iprot.ReadListBegin();
                for( int _i47 = 0; _i47 < _list46.Count; ++_i47)
                {
                  RivalsCardData _elem48 = new RivalsCardData();
                  _elem48.Read(iprot);
                  ChosenRegions.Add(_elem48);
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
      // This check runs after ReadStructEnd, so the whole struct is consumed even when the amount
      // is missing and the call then fails.
      if (!isset_targetAmount)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGGoldCacheDistributeGold");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "targetAmount";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetAmount);
      oprot.WriteFieldEnd();
      // A null list is left out of the stream entirely, and a reader sees it as an absent optional
      // field.
      if (PossibleRegions != null) {
        field.Name = "possibleRegions";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
          foreach (RivalsCardData _iter49 in PossibleRegions)
          {
            _iter49.Write(oprot);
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
          oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
          foreach (RivalsCardData _iter50 in ChosenRegions)
          {
            _iter50.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOGGoldCacheDistributeGold;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return 
        System.Object.Equals( TargetAmount, other.TargetAmount) && 
        TCollections.Equals( PossibleRegions, other.PossibleRegions) && 
        TCollections.Equals( ChosenRegions, other.ChosenRegions);
    }

    public override int GetHashCode() {
      int hash = 0;
      unchecked {
        hash = (hash * 397) ^ TargetAmount.GetHashCode();
        hash = (hash * 397) ^ (( PossibleRegions == null) ? 0 : TCollections.GetHashCode(PossibleRegions));
        // Null lists contribute 0. Example: amount 7 with both lists null gives 7, then 7 * 397 =
        // 2779, then 2779 * 397 = 1103263.
        hash = (hash * 397) ^ (( ChosenRegions == null) ? 0 : TCollections.GetHashCode(ChosenRegions));
      }
      return hash;
    }
    public override string ToString() {
      var __sb = new StringBuilder( "EOGGoldCacheDistributeGold(");
      __sb.Append(", TargetAmount: ");
      __sb.Append( TargetAmount);
      // Null lists are left out of the text, while the amount always appears.
      if (PossibleRegions != null) {
        __sb.Append(", PossibleRegions: ");
        __sb.Append( PossibleRegions);
      }
      if (ChosenRegions != null) {
        __sb.Append(", ChosenRegions: ");
        __sb.Append( ChosenRegions);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
