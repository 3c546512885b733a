/*
 * Holds two lists of RivalsCardData, the possible regions and the chosen region, and moves them
 * through a Thrift protocol. Read walks the incoming fields until the Stop marker and rebuilds
 * each list element by element with RivalsCardData.Read. It rejects the struct when either list is
 * absent. Write emits both lists under field IDs 1 and 2, in that order, so a reader on the other
 * side gets the same two fields back. Equals and GetHashCode work on list contents, and Copy and
 * CopyMeasured clone the whole object through the serializer utility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift.Protocol;
using Thrift;
using Thrift.Collections;
using Thrift.Transport;
namespace Rivals.GameLogic.Model
{
  [Serializable]
  public class EOGMerchantGainRegions : TAbstractBase, TBase {
    
    
    public List<RivalsCardData> PossibleRegions;
    
    /// <summary>
    /// Field ID 2. Despite its singular name it is a list like PossibleRegions, and it may hold any
    /// number of entries, including none.
    /// </summary>
    public List<RivalsCardData> ChosenRegion;
    
    public EOGMerchantGainRegions() {
    }
    
    public EOGMerchantGainRegions(List<RivalsCardData> possibleRegions, List<RivalsCardData> chosenRegion) : this() {
      this.PossibleRegions = possibleRegions;
      this.ChosenRegion = chosenRegion;
    }
    
    /// <summary>
    /// Returns an instance whose two lists are empty rather than null, which is the state Write
    /// needs to dereference them. The parameterless constructor leaves both fields null.
    /// </summary>
    public static EOGMerchantGainRegions CreateEmpty() {
      return new EOGMerchantGainRegions()
      {
        PossibleRegions = new List<RivalsCardData>(),
        ChosenRegion = new List<RivalsCardData>()
      };
    }
    
    public EOGMerchantGainRegions Copy() {
      EOGMerchantGainRegions that = Thrift.Utilities.Serializer.Clone<EOGMerchantGainRegions>(this);
      return that;
    }
    
    public EOGMerchantGainRegions CopyMeasured(ref int memoryConsumption) {
      EOGMerchantGainRegions that = Thrift.Utilities.Serializer.Clone<EOGMerchantGainRegions>(this, ref memoryConsumption);
      return that;
    }
    
    public void Read (TProtocol iprot) {
      // These flags record which required fields actually arrived. Fields may come in any order,
      // so the check waits until the whole struct has been consumed.
      bool isset_possibleRegions = false;
      bool isset_chosenRegion = false;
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
            // A field with the right ID but another wire type is skipped and leaves its flag
            // false, so Read then fails with INVALID_DATA instead of misreading the bytes.
            if (field.Type == TType.List) {
              {
                // A fresh list is made each time, so if ID 1 appears twice the later list replaces
                // the earlier one. A declared count of 0 yields an empty list that still counts as
                // present.
                PossibleRegions = new List<RivalsCardData>();
                TList _list17 = iprot.ReadListBegin();
                for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                {
                  RivalsCardData _elem19;
                  _elem19 = new RivalsCardData();
                  _elem19.Read(iprot);
                  PossibleRegions.Add(_elem19);
                }
                iprot.ReadListEnd();
              }
              isset_possibleRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                ChosenRegion = new List<RivalsCardData>();
                TList _list20 = iprot.ReadListBegin();
                for( int _i21 = 0; _i21 < _list20.Count; ++_i21)
                {
                  RivalsCardData _elem22;
                  _elem22 = new RivalsCardData();
                  _elem22.Read(iprot);
                  ChosenRegion.Add(_elem22);
                }
                iprot.ReadListEnd();
              }
              isset_chosenRegion = true;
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
      // The checks run after ReadStructEnd, so the protocol is already past this struct when the
      // exception is thrown. Fields read so far stay assigned on this instance.
      if (!isset_possibleRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenRegion)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGMerchantGainRegions");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter23 in PossibleRegions)
        {
          _iter23.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenRegion";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ChosenRegion.Count));
        foreach (RivalsCardData _iter24 in ChosenRegion)
        {
          _iter24.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      EOGMerchantGainRegions other = that as EOGMerchantGainRegions;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(PossibleRegions, other.PossibleRegions)
        && TCollections.Equals(ChosenRegion, other.ChosenRegion);
    }
    
    public override int GetHashCode() {
        int hashcode = 0;
        unchecked {
          // Starting from 0, the first step leaves the hash of PossibleRegions. The second
          // multiplies that by 397 and XORs in the second hash; for example, hashes 1 and 2 give
          // 1*397 ^ 2 = 399. unchecked lets the multiply wrap instead of throwing.
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegions);
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ChosenRegion);
        }
        return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EOGMerchantGainRegions(");
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
      __sb.Append(", ChosenRegion: ");
      __sb.Append(ChosenRegion);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
