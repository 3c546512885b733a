/*
 * Carries two RivalsCardData lists, a pool of possible gold regions and the ones picked from it,
 * plus an integer gain amount, and serializes them as a Thrift struct with fields 1 to 3. All
 * three fields are required: Write emits each one unconditionally, and Read throws unless it saw
 * each with the expected wire type. CreateEmpty yields empty lists so a fresh instance can be
 * written at once. Equals and GetHashCode combine all three fields, and Copy and CopyMeasured
 * defer to Serializer.Clone.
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
  public class EOGGiftForThePrince : TAbstractBase, TBase
  {
    public List<RivalsCardData> PossibleGoldRegions;

    public List<RivalsCardData> ChosenGoldRegions;

    public int GainAmount;

    public EOGGiftForThePrince() {
    }

    /// <summary>
    /// Stores the passed list references as given, without copying, so later changes to those lists
    /// show through this object.
    /// </summary>
    public EOGGiftForThePrince(List<RivalsCardData> possibleGoldRegions, List<RivalsCardData> chosenGoldRegions, int gainAmount) : this() {
      this.PossibleGoldRegions = possibleGoldRegions;
      this.ChosenGoldRegions = chosenGoldRegions;
      this.GainAmount = gainAmount;
    }

    public static EOGGiftForThePrince CreateEmpty()
    {
      // Both lists start empty rather than null, because Write reads their Count without a null
      // check; GainAmount stays 0.
      return new EOGGiftForThePrince
      {
        PossibleGoldRegions = new List<RivalsCardData>(),
        ChosenGoldRegions = new List<RivalsCardData>()
      };
    }

    public EOGGiftForThePrince Copy() {
      return Serializer.Clone<EOGGiftForThePrince>(this);
    }
    public EOGGiftForThePrince CopyMeasured( ref int memoryConsumption) {
      return Serializer.Clone<EOGGiftForThePrince>( this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // These flags track which required fields arrived; they are checked only after the whole
      // struct, unknown fields included, has been consumed.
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
              // Each list read replaces the field with a new list, so a duplicated field ID keeps
              // the last one.
              PossibleGoldRegions = new List<RivalsCardData>();
              {
                TList _list34 = iprot.ReadListBegin();
                for( int _i35 = 0; _i35 < _list34.Count; ++_i35)
                {
                  // Each element is a nested struct decoded by its own Read, which advances the
                  // same protocol.
                  RivalsCardData _elem36 = new RivalsCardData();
                  _elem36.Read(iprot);
                  PossibleGoldRegions.Add(_elem36);
                }
                iprot.ReadListEnd();
              }
              isset_possibleGoldRegions = true;
            } else { 
              // Skipping a mistyped field leaves its isset flag false, so Read still fails at the
              // end.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              ChosenGoldRegions = new List<RivalsCardData>();
              {
                TList _list37 = iprot.ReadListBegin();
                for( int _i38 = 0; _i38 < _list37.Count; ++_i38)
                {
                  RivalsCardData _elem39 = new RivalsCardData();
                  _elem39.Read(iprot);
                  ChosenGoldRegions.Add(_elem39);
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
      // All three checks throw the same INVALID_DATA code, so the exception does not say which
      // field was missing.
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
      TStruct struc = new TStruct("EOGGiftForThePrince");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "possibleGoldRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header declares Struct elements and the current Count, which Read relies on to
        // know how many nested structs follow.
        oprot.WriteListBegin(new TList(TType.Struct, PossibleGoldRegions.Count));
        foreach (RivalsCardData _iter40 in PossibleGoldRegions)
        {
          _iter40.Write(oprot);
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
        foreach (RivalsCardData _iter41 in ChosenGoldRegions)
        {
          _iter41.Write(oprot);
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

    public override bool Equals(object that) {
      var other = that as EOGGiftForThePrince;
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
        // Example: if the list hashes are a and b and GainAmount is 5, the result is ((a * 397) ^
        // b) * 397 ^ 5, and overflow wraps silently inside unchecked.
        hash = (hash * 397) ^ GainAmount.GetHashCode();
      }
      return hash;
    }
    public override string ToString() {
      var __sb = new StringBuilder( "EOGGiftForThePrince(");
      // Every label, the first included, is prefixed with ", ". Each list is appended through its
      // own ToString, which for a List gives its type name rather than its elements.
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
