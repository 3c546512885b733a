using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class CelebrationResourceChoice : TAbstractBase, TBase
  {
    public int TargetAmount;

    public List<RivalsCardData> PossibleRegions;

    public List<RivalsCardData> ChosenRegions;

    public CelebrationResourceChoice() {
    }

    public CelebrationResourceChoice(int targetAmount) : this() {
      this.TargetAmount = targetAmount;
    }

    public static CelebrationResourceChoice CreateEmpty() {
      var ret = new CelebrationResourceChoice();

      return ret;
    }

    public CelebrationResourceChoice Copy() {
      return Serializer.Clone(this);
    }

    public CelebrationResourceChoice CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_targetAmount = false;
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
              TargetAmount = iprot.ReadI32();
              isset_targetAmount = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                PossibleRegions = new List<RivalsCardData>();
                TList _list617 = iprot.ReadListBegin();
                for( int _i618 = 0; _i618 < _list617.Count; ++_i618)
                {
                  RivalsCardData _elem619 = new RivalsCardData();
                  _elem619.Read(iprot);
                  PossibleRegions.Add(_elem619);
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
                ChosenRegions = new List<RivalsCardData>();
                TList _list620 = iprot.ReadListBegin();
                for( int _i621 = 0; _i621 < _list620.Count; ++_i621)
                {
                  RivalsCardData _elem622 = new RivalsCardData();
                  _elem622.Read(iprot);
                  ChosenRegions.Add(_elem622);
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
      if (!isset_targetAmount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CelebrationResourceChoice");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "targetAmount";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetAmount);
      oprot.WriteFieldEnd();
      if (PossibleRegions != null) {
        field.Name = "possibleRegions";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
          foreach (RivalsCardData _iter623 in PossibleRegions)
          {
            _iter623.Write(oprot);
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
          foreach (RivalsCardData _iter624 in ChosenRegions)
          {
            _iter624.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CelebrationResourceChoice;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return TargetAmount.Equals(other.TargetAmount)
        && TCollections.Equals(PossibleRegions, other.PossibleRegions)
        && TCollections.Equals(ChosenRegions, other.ChosenRegions);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ TargetAmount.GetHashCode();
        hash = (hash * 397) ^ (PossibleRegions == null ? 0 : TCollections.GetHashCode(PossibleRegions));
        hash = (hash * 397) ^ (ChosenRegions == null ? 0 : TCollections.GetHashCode(ChosenRegions));
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("CelebrationResourceChoice(");
      __sb.Append(", TargetAmount: ");
      __sb.Append(TargetAmount);
      if (PossibleRegions != null) {
        __sb.Append(", PossibleRegions: ");
        __sb.Append(PossibleRegions);
      }
      if (ChosenRegions != null) {
        __sb.Append(", ChosenRegions: ");
        __sb.Append(ChosenRegions);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
