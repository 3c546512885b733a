/*
 * Pairs a list of regions that may pay gold with the regions actually picked, along with an
 * integer named GainAmount, and reads or writes them as a Thrift struct using field IDs 1 to 3.
 * Every field is mandatory on input: Read walks the whole struct, skipping unknown or mistyped
 * fields, then throws if any of the three was not seen. Write emits all three with no null checks,
 * so CreateEmpty provides empty lists. Equals and GetHashCode use all three fields, and Copy and
 * CopyMeasured delegate to Serializer.Clone.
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
  public class EOGGudrunGoldPayRegions : TAbstractBase, TBase
  {
    public List<RivalsCardData> PossibleGoldRegions;

    public List<RivalsCardData> ChosenGoldRegions;

    public int GainAmount;

    public EOGGudrunGoldPayRegions() {
    }

    /// <summary>
    /// The given lists are stored by reference, so the caller and this instance share them.
    /// </summary>
    public EOGGudrunGoldPayRegions(List<RivalsCardData> possibleGoldRegions, List<RivalsCardData> chosenGoldRegions, int gainAmount) : this() {
      this.PossibleGoldRegions = possibleGoldRegions;
      this.ChosenGoldRegions = chosenGoldRegions;
      this.GainAmount = gainAmount;
    }

    public static EOGGudrunGoldPayRegions CreateEmpty()
    {
      // Starts both lists empty so the instance can be written straight away; GainAmount is left
      // at 0.
      return new EOGGudrunGoldPayRegions
      {
        PossibleGoldRegions = new List<RivalsCardData>(),
        ChosenGoldRegions = new List<RivalsCardData>()
      };
    }

    public EOGGudrunGoldPayRegions Copy() {
      return Serializer.Clone<EOGGudrunGoldPayRegions>(this);
    }
    public EOGGudrunGoldPayRegions CopyMeasured( ref int memoryConsumption) {
      return Serializer.Clone<EOGGudrunGoldPayRegions>( this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // These flags, not the field values, decide success, so a GainAmount of 0 read from the
      // stream is accepted.
      bool isset_possibleGoldRegions = false;
      bool isset_chosenGoldRegions = false;
      bool isset_gainAmount = false;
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
            if (field.Type == TType.List) {
              // Creates a new list on each matching field and drops any earlier contents, so a
              // duplicate ID leaves only the final list.
              PossibleGoldRegions = new List<RivalsCardData>();
              {
                TList _list25 = iprot.ReadListBegin();
                for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
                {
                  RivalsCardData _elem27 = new RivalsCardData();
                  _elem27.Read(iprot);
                  PossibleGoldRegions.Add(_elem27);
                }
                iprot.ReadListEnd();
              }
              isset_possibleGoldRegions = true;
            } else { 
              // A field 1 with a non-list type is skipped and its flag stays false, which makes
              // Read throw later.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              ChosenGoldRegions = new List<RivalsCardData>();
              {
                TList _list28 = iprot.ReadListBegin();
                for( int _i29 = 0; _i29 < _list28.Count; ++_i29)
                {
                  RivalsCardData _elem30 = new RivalsCardData();
                  _elem30.Read(iprot);
                  ChosenGoldRegions.Add(_elem30);
                }
                iprot.ReadListEnd();
              }
              isset_chosenGoldRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              GainAmount = iprot.ReadI32();
              isset_gainAmount = true;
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
      // The checks run after ReadStructEnd, so the stream is already past this struct when the
      // exception is thrown.
      if (!isset_possibleGoldRegions)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_chosenGoldRegions)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_gainAmount)
      {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGGudrunGoldPayRegions");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "possibleGoldRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Declares Struct elements and the current count, and the reader loops exactly that many
        // times.
        oprot.WriteListBegin(new TList(TType.Struct, PossibleGoldRegions.Count));
        foreach (RivalsCardData _iter34 in PossibleGoldRegions)
        {
          _iter34.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenGoldRegions";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ChosenGoldRegions.Count));
        foreach (RivalsCardData _iter35 in ChosenGoldRegions)
        {
          _iter35.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "gainAmount";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GainAmount);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns false for null or another type. Otherwise both lists go through TCollections.Equals
    /// and the integers are compared by value.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as EOGGudrunGoldPayRegions;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return 
        TCollections.Equals( PossibleGoldRegions, other.PossibleGoldRegions) && 
        TCollections.Equals( ChosenGoldRegions, other.ChosenGoldRegions) && 
        System.Object.Equals( GainAmount, other.GainAmount);
    }

    public override int GetHashCode() {
      int hash = 0;
      unchecked {
        hash = (hash * 397) ^  TCollections.GetHashCode(PossibleGoldRegions);
        hash = (hash * 397) ^  TCollections.GetHashCode(ChosenGoldRegions);
        // Example: list hashes x and y with GainAmount 4 give ((x * 397) ^ y) * 397 ^ 4, since an
        // int's hash is its own value.
        hash = (hash * 397) ^ GainAmount.GetHashCode();
      }
      return hash;
    }
    public override string ToString() {
      var __sb = new StringBuilder( "EOGGudrunGoldPayRegions(");
      // Labels are prefixed with ", " from the very first one. The lists print through
      // List.ToString, which shows the type name, not the elements.
      __sb.Append(", PossibleGoldRegions: ");
      __sb.Append(PossibleGoldRegions);
      __sb.Append(", ChosenGoldRegions: ");
      __sb.Append(ChosenGoldRegions);
      __sb.Append(", GainAmount: ");
      __sb.Append(GainAmount);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
