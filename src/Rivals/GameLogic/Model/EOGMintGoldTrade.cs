/*
 * Describes a mint gold trade: two candidate region lists, one to pay from and one to gain into,
 * the selected pay and gain fields, and a list of possible mints. All are built from
 * RivalsCardData. Read accepts the five fields by ID in any order and throws INVALID_DATA after
 * the struct ends if any is missing or had the wrong wire type. Write emits all five in ID order,
 * with lists and nested structs interleaved as IDs 1 to 5, followed by the Stop marker. Equals,
 * GetHashCode and ToString cover the same five fields, and the copy methods clone through the
 * serializer utility.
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
  public class EOGMintGoldTrade : TAbstractBase, TBase {
    
    
    /// <summary>
    /// Field ID 1. Field ID 2, PossibleRegionsGain, has the same shape. Both are required on the
    /// wire.
    /// </summary>
    public List<RivalsCardData> PossibleRegionsPay;
    
    public List<RivalsCardData> PossibleRegionsGain;
    
    /// <summary>
    /// Field IDs 3 and 4 hold single structs, unlike the lists around them. Write, GetHashCode and
    /// Read's struct branches treat both as objects that must be present.
    /// </summary>
    public RivalsCardData SelectedFieldPay;
    
    public RivalsCardData SelectedFieldGain;
    
    public List<RivalsCardData> PossibleMints;
    
    public EOGMintGoldTrade() {
    }
    
    public EOGMintGoldTrade(List<RivalsCardData> possibleRegionsPay, List<RivalsCardData> possibleRegionsGain, RivalsCardData selectedFieldPay, RivalsCardData selectedFieldGain, List<RivalsCardData> possibleMints) : this() {
      this.PossibleRegionsPay = possibleRegionsPay;
      this.PossibleRegionsGain = possibleRegionsGain;
      this.SelectedFieldPay = selectedFieldPay;
      this.SelectedFieldGain = selectedFieldGain;
      this.PossibleMints = possibleMints;
    }
    
    /// <summary>
    /// Gives all five fields non-null values, two of them RivalsCardData.CreateEmpty placeholders,
    /// so Write and GetHashCode can run on a fresh instance. The parameterless constructor leaves
    /// them null.
    /// </summary>
    public static EOGMintGoldTrade CreateEmpty() {
      return new EOGMintGoldTrade()
      {
        PossibleRegionsPay = new List<RivalsCardData>(),
        PossibleRegionsGain = new List<RivalsCardData>(),
        SelectedFieldPay = RivalsCardData.CreateEmpty(),
        SelectedFieldGain = RivalsCardData.CreateEmpty(),
        PossibleMints = new List<RivalsCardData>()
      };
    }
    
    public EOGMintGoldTrade Copy() {
      EOGMintGoldTrade that = Thrift.Utilities.Serializer.Clone<EOGMintGoldTrade>(this);
      return that;
    }
    
    /// <summary>
    /// memoryConsumption is a ref parameter, so the clone call can add to the caller's counter
    /// directly.
    /// </summary>
    public EOGMintGoldTrade CopyMeasured(ref int memoryConsumption) {
      EOGMintGoldTrade that = Thrift.Utilities.Serializer.Clone<EOGMintGoldTrade>(this, ref memoryConsumption);
      return that;
    }
    
    public void Read (TProtocol iprot) {
      // The order of the fields on the wire does not matter. Only whether each flag ends up true
      // is checked, after the loop.
      bool isset_possibleRegionsPay = false;
      bool isset_possibleRegionsGain = false;
      bool isset_selectedFieldPay = false;
      bool isset_selectedFieldGain = false;
      bool isset_possibleMints = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // Each case checks both the ID and the wire type. A List arriving under ID 3 or 4, or a
        // Struct under 1, 2 or 5, is skipped and later reported as missing.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // The list is replaced, not appended to, so a repeated ID 1 keeps only its last
                // occurrence. A zero count gives an empty list that still satisfies the required
                // check.
                PossibleRegionsPay = new List<RivalsCardData>();
                TList _list48 = iprot.ReadListBegin();
                for( int _i49 = 0; _i49 < _list48.Count; ++_i49)
                {
                  RivalsCardData _elem50;
                  _elem50 = new RivalsCardData();
                  _elem50.Read(iprot);
                  PossibleRegionsPay.Add(_elem50);
                }
                iprot.ReadListEnd();
              }
              isset_possibleRegionsPay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                PossibleRegionsGain = new List<RivalsCardData>();
                TList _list51 = iprot.ReadListBegin();
                for( int _i52 = 0; _i52 < _list51.Count; ++_i52)
                {
                  RivalsCardData _elem53;
                  _elem53 = new RivalsCardData();
                  _elem53.Read(iprot);
                  PossibleRegionsGain.Add(_elem53);
                }
                iprot.ReadListEnd();
              }
              isset_possibleRegionsGain = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              // A new RivalsCardData reads its own struct begin and end from the protocol, nested
              // inside this field. The same holds for SelectedFieldGain below.
              SelectedFieldPay = new RivalsCardData();
              SelectedFieldPay.Read(iprot);
              isset_selectedFieldPay = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              SelectedFieldGain = new RivalsCardData();
              SelectedFieldGain.Read(iprot);
              isset_selectedFieldGain = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                PossibleMints = new List<RivalsCardData>();
                TList _list54 = iprot.ReadListBegin();
                for( int _i55 = 0; _i55 < _list54.Count; ++_i55)
                {
                  RivalsCardData _elem56;
                  _elem56 = new RivalsCardData();
                  _elem56.Read(iprot);
                  PossibleMints.Add(_elem56);
                }
                iprot.ReadListEnd();
              }
              isset_possibleMints = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs other than 1 to 5 are skipped whole, so a sender with extra fields can still be
          // read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These run only after ReadStructEnd. On failure the protocol is already past this struct,
      // and the fields read so far remain assigned.
      if (!isset_possibleRegionsPay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_possibleRegionsGain)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_selectedFieldPay)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_selectedFieldGain)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_possibleMints)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// All five fields are written unconditionally, so none may be null. The struct ends with a
    /// Stop field, which is what ends Read's loop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGMintGoldTrade");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "possibleRegionsPay";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header gives element type Struct and the count. For example, two pay regions produce
        // (Struct, 2) followed by two nested structs.
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegionsPay.Count));
        foreach (RivalsCardData _iter57 in PossibleRegionsPay)
        {
          _iter57.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "possibleRegionsGain";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegionsGain.Count));
        foreach (RivalsCardData _iter58 in PossibleRegionsGain)
        {
          _iter58.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "selectedFieldPay";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      SelectedFieldPay.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "selectedFieldGain";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      SelectedFieldGain.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "possibleMints";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PossibleMints.Count));
        foreach (RivalsCardData _iter59 in PossibleMints)
        {
          _iter59.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      EOGMintGoldTrade other = that as EOGMintGoldTrade;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The lists are compared with TCollections.Equals. The two selected fields use
      // System.Object.Equals, which is true for two nulls and otherwise calls the left value's
      // Equals.
      return TCollections.Equals(PossibleRegionsPay, other.PossibleRegionsPay)
        && TCollections.Equals(PossibleRegionsGain, other.PossibleRegionsGain)
        && System.Object.Equals(SelectedFieldPay, other.SelectedFieldPay)
        && System.Object.Equals(SelectedFieldGain, other.SelectedFieldGain)
        && TCollections.Equals(PossibleMints, other.PossibleMints);
    }
    
    public override int GetHashCode() {
        int hashcode = 0;
        unchecked {
          // Folds the five hashes in field order, each step computing running value * 397 XOR next
          // hash. With 0 as the start, the first step leaves just the PossibleRegionsPay hash.
          // unchecked lets overflow wrap.
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegionsPay);
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegionsGain);
          // Both selected fields have GetHashCode called on them directly, so hashing needs them
          // set.
          hashcode = (hashcode * 397) ^ SelectedFieldPay.GetHashCode();
          hashcode = (hashcode * 397) ^ SelectedFieldGain.GetHashCode();
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleMints);
        }
        return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EOGMintGoldTrade(");
      __sb.Append(", PossibleRegionsPay: ");
      __sb.Append(PossibleRegionsPay);
      __sb.Append(", PossibleRegionsGain: ");
      __sb.Append(PossibleRegionsGain);
      __sb.Append(", SelectedFieldPay: ");
      // The two single fields print "<null>" when unset. The lists go straight to
      // StringBuilder.Append and print as the list's own ToString.
      __sb.Append(SelectedFieldPay== null ? "<null>" : SelectedFieldPay.ToString());
      __sb.Append(", SelectedFieldGain: ");
      __sb.Append(SelectedFieldGain== null ? "<null>" : SelectedFieldGain.ToString());
      __sb.Append(", PossibleMints: ");
      __sb.Append(PossibleMints);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
