/*
 * Carries three lists of RivalsCardData, an optional single RivalsCardData and two required
 * integers, GoldToPay and DropStackIndex. Read walks the Thrift field stream and builds each card
 * by calling RivalsCardData.Read on the same protocol. Once the struct ends, it rejects input that
 * lacks any of fields 1, 2, 3, 5 or 6. Write sends fields 1 to 6 in ID order and leaves out only a
 * null ChosenUnit, so a completed Write always carries every field Read requires. Equals and
 * GetHashCode cover all six fields, and copying goes through Serializer.Clone.
 */
namespace Rivals.GameLogic.Model
{
  using System;
  using Thrift.Collections;
  using System.Collections.Generic;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Utilities;

  [Serializable]
  public class EOTRiots : TAbstractBase, TBase
  {
    /// <summary>
    /// Field 1, required. Write dereferences it for Count, so it must be non-null before Write.
    /// </summary>
    public List<RivalsCardData> PossibleGoldPayRegions;

    /// <summary>
    /// Field 2, required and written unconditionally, the same as PossibleGoldPayRegions.
    /// </summary>
    public List<RivalsCardData> ChosenGoldPayRegions;

    /// <summary>
    /// Field 3, required, with the same non-null rule for Write.
    /// </summary>
    public List<RivalsCardData> DiscardableUnits;

    /// <summary>
    /// Field 4, the only optional member. The constructor leaves it null, Write skips it when null,
    /// and Read leaves it unchanged if the stream lacks it.
    /// </summary>
    public RivalsCardData ChosenUnit;

    /// <summary>
    /// Field 5, required. As a plain int it has no unset state, so 0 is sent when it was never
    /// assigned.
    /// </summary>
    public int GoldToPay;

    /// <summary>
    /// Field 6, required; like GoldToPay, it is always written.
    /// </summary>
    public int DropStackIndex;

    public EOTRiots() {
    }

    /// <summary>
    /// Sets every required field; ChosenUnit is left null.
    /// </summary>
    public EOTRiots(List<RivalsCardData> possibleGoldPayRegions, List<RivalsCardData> chosenGoldPayRegions, List<RivalsCardData> discardableUnits, int goldToPay, int dropStackIndex) : this() {
      this.PossibleGoldPayRegions = possibleGoldPayRegions;
      this.ChosenGoldPayRegions = chosenGoldPayRegions;
      this.DiscardableUnits = discardableUnits;
      this.GoldToPay = goldToPay;
      this.DropStackIndex = dropStackIndex;
    }

    /// <summary>
    /// Gives three empty lists, zeroed integers and a null ChosenUnit. Write can serialize this
    /// state, and Read accepts it back.
    /// </summary>
    public static EOTRiots CreateEmpty() {
      return new EOTRiots {
        PossibleGoldPayRegions = new List<RivalsCardData>(),
        ChosenGoldPayRegions = new List<RivalsCardData>(),
        DiscardableUnits = new List<RivalsCardData>()
      };
    }

    public EOTRiots Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// The counter is passed by reference so Serializer.Clone can update the caller's variable.
    /// </summary>
    public EOTRiots CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // One flag per required field. ChosenUnit has none, so a stream without field 4 is accepted.
      bool isset_possibleGoldPayRegions = false;
      bool isset_chosenGoldPayRegions = false;
      bool isset_discardableUnits = false;
      bool isset_goldToPay = false;
      bool isset_dropStackIndex = false;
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
            if (field.Type == TType.List) {
              {
                // A new list replaces the old one, so repeated reads do not accumulate elements.
                PossibleGoldPayRegions = new List<RivalsCardData>();
                TList _list10 = iprot.ReadListBegin();
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  RivalsCardData _elem12;
                  // Each element is a new RivalsCardData that reads its own nested struct from the
                  // same protocol. This advances the stream past that struct before the next
                  // element is read.
                  _elem12 = new RivalsCardData();
                  _elem12.Read(iprot);
                  PossibleGoldPayRegions.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
              isset_possibleGoldPayRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                ChosenGoldPayRegions = new List<RivalsCardData>();
                TList _list13 = iprot.ReadListBegin();
                for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  RivalsCardData _elem15;
                  _elem15 = new RivalsCardData();
                  _elem15.Read(iprot);
                  ChosenGoldPayRegions.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
              isset_chosenGoldPayRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                DiscardableUnits = new List<RivalsCardData>();
                TList _list16 = iprot.ReadListBegin();
                for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
                {
                  RivalsCardData _elem18;
                  _elem18 = new RivalsCardData();
                  _elem18.Read(iprot);
                  DiscardableUnits.Add(_elem18);
                }
                iprot.ReadListEnd();
              }
              isset_discardableUnits = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            // The same nested-read pattern as the list elements, for a single struct.
            if (field.Type == TType.Struct) {
              ChosenUnit = new RivalsCardData();
              ChosenUnit.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              // The flag is set only for a value sent with the I32 wire type. A GoldToPay arriving
              // with another type is skipped and then fails the check after the loop.
              GoldToPay = iprot.ReadI32();
              isset_goldToPay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              DropStackIndex = iprot.ReadI32();
              isset_dropStackIndex = true;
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
      // The checks run in field order after ReadStructEnd, so the first missing required field
      // triggers the throw; every case raises the same INVALID_DATA code.
      if (!isset_possibleGoldPayRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenGoldPayRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_discardableUnits)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_goldToPay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_dropStackIndex)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOTRiots");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused. Name, Type and ID are reassigned before each
      // WriteFieldBegin.
      TField field = new TField();
      field.Name = "possibleGoldPayRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header gives the element type Struct and the count before the elements, which
        // is what Read's loop uses to know how many nested structs to consume.
        oprot.WriteListBegin(new TList(TType.Struct, PossibleGoldPayRegions.Count));
        foreach (RivalsCardData _iter19 in PossibleGoldPayRegions)
        {
          _iter19.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenGoldPayRegions";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ChosenGoldPayRegions.Count));
        foreach (RivalsCardData _iter20 in ChosenGoldPayRegions)
        {
          _iter20.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "discardableUnits";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, DiscardableUnits.Count));
        foreach (RivalsCardData _iter21 in DiscardableUnits)
        {
          _iter21.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // Omitting a null ChosenUnit matches Read, which treats field 4 as optional.
      if (ChosenUnit != null) {
        field.Name = "chosenUnit";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        ChosenUnit.Write(oprot);
        oprot.WriteFieldEnd();
      }
      field.Name = "goldToPay";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      // Written even when 0, because Read requires field 5.
      oprot.WriteI32(GoldToPay);
      oprot.WriteFieldEnd();
      field.Name = "dropStackIndex";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DropStackIndex);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOTRiots;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // The lists compare through TCollections.Equals. ChosenUnit matches when both are null or
      // when its own Equals agrees. The ints go through Object.Equals, which boxes them but
      // compares by value.
      return TCollections.Equals(PossibleGoldPayRegions, other.PossibleGoldPayRegions)
          && TCollections.Equals(ChosenGoldPayRegions, other.ChosenGoldPayRegions)
          && TCollections.Equals(DiscardableUnits, other.DiscardableUnits)
          && ((ChosenUnit == null && other.ChosenUnit == null) || (ChosenUnit != null && ChosenUnit.Equals(other.ChosenUnit)))
          && System.Object.Equals(GoldToPay, other.GoldToPay)
          && System.Object.Equals(DropStackIndex, other.DropStackIndex);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each step multiplies by 397 and XORs in the next field's hash, so field order affects
        // the result, and unchecked lets the product wrap. For example, with all list hashes and
        // ChosenUnit at 0, GoldToPay 1 and DropStackIndex 2, the result is (0*397 ^ 1)*397 ^ 2 =
        // 397 ^ 2 = 399.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleGoldPayRegions);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ChosenGoldPayRegions);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(DiscardableUnits);
        hashcode = (hashcode * 397) ^ (ChosenUnit == null ? 0 : ChosenUnit.GetHashCode());
        hashcode = (hashcode * 397) ^ GoldToPay.GetHashCode();
        hashcode = (hashcode * 397) ^ DropStackIndex.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString() {
      var sb = new System.Text.StringBuilder("EOTRiots(");
      sb.Append(", PossibleGoldPayRegions: ");
      // Lists are appended through their own ToString, so only the type name appears, not the
      // cards.
      sb.Append(PossibleGoldPayRegions);
      sb.Append(", ChosenGoldPayRegions: ");
      sb.Append(ChosenGoldPayRegions);
      sb.Append(", DiscardableUnits: ");
      sb.Append(DiscardableUnits);
      if (ChosenUnit != null) {
        sb.Append(", ChosenUnit: ");
        sb.Append(ChosenUnit== null ? "<null>" : ChosenUnit.ToString());
      }
      sb.Append(", GoldToPay: ");
      sb.Append(GoldToPay);
      sb.Append(", DropStackIndex: ");
      sb.Append(DropStackIndex);
      sb.Append(")");
      return sb.ToString();
    }

  }
}
