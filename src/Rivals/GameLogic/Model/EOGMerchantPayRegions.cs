/*
 * Carries a merchant payment choice: an integer target amount, three lists of RivalsCardData
 * regions, and one single region for the active player. Read accepts the five fields in any order,
 * dispatching on field ID and wire type. It throws INVALID_DATA after the struct ends if any of
 * them was missing. Write always emits all five in ID order, 1 to 5, then the Stop marker, so
 * every written instance passes Read's checks. Equals, GetHashCode and ToString combine the same
 * five fields, and Copy and CopyMeasured go through the serializer utility.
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
  public class EOGMerchantPayRegions : TAbstractBase, TBase {
    
    
    /// <summary>
    /// Field ID 1, sent as a 32-bit integer. Because it is a value type it can never be null, but
    /// Read still insists it appear on the wire.
    /// </summary>
    public int TargetAmount;
    
    public List<RivalsCardData> PossibleRegions;
    
    public List<RivalsCardData> PossibleRegionsActivePlayer;
    
    public List<RivalsCardData> ChosenRegions;
    
    /// <summary>
    /// Field ID 5, a single nested struct rather than a list. Write, GetHashCode and the struct
    /// branch of Read all assume it is an object, not null.
    /// </summary>
    public RivalsCardData ChosenRegionActivePlayer;
    
    public EOGMerchantPayRegions() {
    }
    
    public EOGMerchantPayRegions(int targetAmount, List<RivalsCardData> possibleRegions, List<RivalsCardData> possibleRegionsActivePlayer, List<RivalsCardData> chosenRegions, RivalsCardData chosenRegionActivePlayer) : this() {
      this.TargetAmount = targetAmount;
      this.PossibleRegions = possibleRegions;
      this.PossibleRegionsActivePlayer = possibleRegionsActivePlayer;
      this.ChosenRegions = chosenRegions;
      this.ChosenRegionActivePlayer = chosenRegionActivePlayer;
    }
    
    /// <summary>
    /// Fills every reference field, including a RivalsCardData.CreateEmpty placeholder for the
    /// single region, so Write and GetHashCode can run on the result. TargetAmount keeps its
    /// default of 0.
    /// </summary>
    public static EOGMerchantPayRegions CreateEmpty() {
      return new EOGMerchantPayRegions()
      {
        PossibleRegions = new List<RivalsCardData>(),
        PossibleRegionsActivePlayer = new List<RivalsCardData>(),
        ChosenRegions = new List<RivalsCardData>(),
        ChosenRegionActivePlayer = RivalsCardData.CreateEmpty()
      };
    }
    
    public EOGMerchantPayRegions Copy() {
      EOGMerchantPayRegions that = Thrift.Utilities.Serializer.Clone<EOGMerchantPayRegions>(this);
      return that;
    }
    
    /// <summary>
    /// memoryConsumption is passed by reference so the clone call can update the caller's running
    /// total in place.
    /// </summary>
    public EOGMerchantPayRegions CopyMeasured(ref int memoryConsumption) {
      EOGMerchantPayRegions that = Thrift.Utilities.Serializer.Clone<EOGMerchantPayRegions>(this, ref memoryConsumption);
      return that;
    }
    
    public void Read (TProtocol iprot) {
      // One flag per field. Each is set only when its field arrives with the expected wire type,
      // so a field of the wrong type counts as missing.
      bool isset_targetAmount = false;
      bool isset_possibleRegions = false;
      bool isset_possibleRegionsActivePlayer = false;
      bool isset_chosenRegions = false;
      bool isset_chosenRegionActivePlayer = false;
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
            // A field with ID 1 that is not an I32 is skipped, not converted. TargetAmount keeps
            // its prior value and the final check throws.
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
                // The list is rebuilt from scratch with the count from the list header. For
                // example, a header of (Struct, 2) reads exactly two RivalsCardData structs before
                // ReadListEnd.
                PossibleRegions = new List<RivalsCardData>();
                TList _list25 = iprot.ReadListBegin();
                for( int _i26 = 0; _i26 < _list25.Count; ++_i26)
                {
                  RivalsCardData _elem27;
                  _elem27 = new RivalsCardData();
                  _elem27.Read(iprot);
                  PossibleRegions.Add(_elem27);
                }
                iprot.ReadListEnd();
              }
              isset_possibleRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                PossibleRegionsActivePlayer = new List<RivalsCardData>();
                TList _list28 = iprot.ReadListBegin();
                for( int _i29 = 0; _i29 < _list28.Count; ++_i29)
                {
                  RivalsCardData _elem30;
                  _elem30 = new RivalsCardData();
                  _elem30.Read(iprot);
                  PossibleRegionsActivePlayer.Add(_elem30);
                }
                iprot.ReadListEnd();
              }
              isset_possibleRegionsActivePlayer = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                ChosenRegions = new List<RivalsCardData>();
                TList _list31 = iprot.ReadListBegin();
                for( int _i32 = 0; _i32 < _list31.Count; ++_i32)
                {
                  RivalsCardData _elem33;
                  _elem33 = new RivalsCardData();
                  _elem33.Read(iprot);
                  ChosenRegions.Add(_elem33);
                }
                iprot.ReadListEnd();
              }
              isset_chosenRegions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              // A new RivalsCardData is created before reading, so a repeated ID 5 replaces the
              // earlier region instead of merging into it.
              ChosenRegionActivePlayer = new RivalsCardData();
              ChosenRegionActivePlayer.Read(iprot);
              isset_chosenRegionActivePlayer = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, so a sender with extra fields can still be read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The checks come after ReadStructEnd, so the protocol has consumed the whole struct even
      // when one of them throws. They are tested in field order, but every failure raises the same
      // INVALID_DATA code.
      if (!isset_targetAmount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_possibleRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_possibleRegionsActivePlayer)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenRegionActivePlayer)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// Every field is written unconditionally, so all three lists and ChosenRegionActivePlayer must
    /// be non-null beforehand. CreateEmpty or a successful Read leaves them that way.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGMerchantPayRegions");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "targetAmount";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TargetAmount);
      oprot.WriteFieldEnd();
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header records element type Struct and the current count. Changing the list while
        // this loop runs would make the header and the written elements disagree.
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter34 in PossibleRegions)
        {
          _iter34.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "possibleRegionsActivePlayer";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegionsActivePlayer.Count));
        foreach (RivalsCardData _iter35 in PossibleRegionsActivePlayer)
        {
          _iter35.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenRegions";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
        foreach (RivalsCardData _iter36 in ChosenRegions)
        {
          _iter36.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenRegionActivePlayer";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      // The nested region writes its own struct begin and end inside this field's begin and end,
      // which is the framing Read expects for a Struct field.
      ChosenRegionActivePlayer.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      EOGMerchantPayRegions other = that as EOGMerchantPayRegions;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // TargetAmount and the single region go through System.Object.Equals, which is true for two
      // nulls and otherwise defers to the left value's Equals. The three lists are compared with
      // TCollections.Equals.
      return System.Object.Equals(TargetAmount, other.TargetAmount)
        && TCollections.Equals(PossibleRegions, other.PossibleRegions)
        && TCollections.Equals(PossibleRegionsActivePlayer, other.PossibleRegionsActivePlayer)
        && TCollections.Equals(ChosenRegions, other.ChosenRegions)
        && System.Object.Equals(ChosenRegionActivePlayer, other.ChosenRegionActivePlayer);
    }
    
    public override int GetHashCode() {
        int hashcode = 0;
        unchecked {
          // Each step multiplies the running value by 397 and XORs in the next field's hash, in
          // the same field order as Equals. For example, a TargetAmount of 5 gives 5 after the
          // first step.
          hashcode = (hashcode * 397) ^ TargetAmount.GetHashCode();
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegions);
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegionsActivePlayer);
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ChosenRegions);
          // This calls GetHashCode on ChosenRegionActivePlayer directly, so hashing needs that
          // field set.
          hashcode = (hashcode * 397) ^ ChosenRegionActivePlayer.GetHashCode();
        }
        return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EOGMerchantPayRegions(");
      __sb.Append(", TargetAmount: ");
      __sb.Append(TargetAmount);
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
      __sb.Append(", PossibleRegionsActivePlayer: ");
      __sb.Append(PossibleRegionsActivePlayer);
      __sb.Append(", ChosenRegions: ");
      __sb.Append(ChosenRegions);
      __sb.Append(", ChosenRegionActivePlayer: ");
      // Only the single region gets a "<null>" substitute. The lists are passed straight to
      // StringBuilder.Append.
      __sb.Append(ChosenRegionActivePlayer== null ? "<null>" : ChosenRegionActivePlayer.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
