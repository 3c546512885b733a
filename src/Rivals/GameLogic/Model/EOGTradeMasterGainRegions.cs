/*
 * Stores two lists of RivalsCardData, the candidate regions and the regions actually chosen, and
 * serialises them as Thrift fields 1 and 2. Read loops over incoming fields until Stop, fills
 * whichever lists arrive with the right wire type, and skips anything else. It throws INVALID_DATA
 * at the end if either list never arrived. Write always emits both lists, so its output passes
 * those checks. Equality and hashing are based on list contents, and cloning goes through the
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
  public class EOGTradeMasterGainRegions : TAbstractBase, TBase {
    
    
    public List<RivalsCardData> PossibleRegions;
    
    /// <summary>
    /// Plural and a list. Any number of chosen entries, including zero, is written and read back
    /// the same way.
    /// </summary>
    public List<RivalsCardData> ChosenRegions;
    
    public EOGTradeMasterGainRegions() {
    }
    
    public EOGTradeMasterGainRegions(List<RivalsCardData> possibleRegions, List<RivalsCardData> chosenRegions) : this() {
      this.PossibleRegions = possibleRegions;
      this.ChosenRegions = chosenRegions;
    }
    
    /// <summary>
    /// Both lists start empty rather than null, so Write can dereference them. The parameterless
    /// constructor leaves them null.
    /// </summary>
    public static EOGTradeMasterGainRegions CreateEmpty() {
      return new EOGTradeMasterGainRegions()
      {
        PossibleRegions = new List<RivalsCardData>(),
        ChosenRegions = new List<RivalsCardData>()
      };
    }
    
    public EOGTradeMasterGainRegions Copy() {
      EOGTradeMasterGainRegions that = Thrift.Utilities.Serializer.Clone<EOGTradeMasterGainRegions>(this);
      return that;
    }
    
    /// <summary>
    /// memoryConsumption is passed by reference so the clone call can update the caller's total in
    /// place.
    /// </summary>
    public EOGTradeMasterGainRegions CopyMeasured(ref int memoryConsumption) {
      EOGTradeMasterGainRegions that = Thrift.Utilities.Serializer.Clone<EOGTradeMasterGainRegions>(this, ref memoryConsumption);
      return that;
    }
    
    public void Read (TProtocol iprot) {
      bool isset_possibleRegions = false;
      bool isset_chosenRegions = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // ReadFieldBegin supplies the ID and type used below. The Stop type is the only way out of
        // the loop.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A wrong wire type under ID 1 is skipped and leaves isset_possibleRegions false, so
            // Read fails afterwards rather than guessing at the bytes.
            if (field.Type == TType.List) {
              {
                PossibleRegions = new List<RivalsCardData>();
                TList _list37 = iprot.ReadListBegin();
                for( int _i38 = 0; _i38 < _list37.Count; ++_i38)
                {
                  RivalsCardData _elem39;
                  _elem39 = new RivalsCardData();
                  _elem39.Read(iprot);
                  PossibleRegions.Add(_elem39);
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
                // Each occurrence of ID 2 builds a new list, so duplicates do not accumulate. Only
                // the last one read survives.
                ChosenRegions = new List<RivalsCardData>();
                TList _list40 = iprot.ReadListBegin();
                for( int _i41 = 0; _i41 < _list40.Count; ++_i41)
                {
                  RivalsCardData _elem42;
                  _elem42 = new RivalsCardData();
                  _elem42.Read(iprot);
                  ChosenRegions.Add(_elem42);
                }
                iprot.ReadListEnd();
              }
              isset_chosenRegions = true;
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
      // Checked after ReadStructEnd, so the whole struct has been consumed before either exception
      // is raised.
      if (!isset_possibleRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_chosenRegions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// Writes field 1, then field 2, each as a Struct-typed list header with the current count and
    /// that many nested RivalsCardData structs. It finishes with a Stop field and the struct end.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGTradeMasterGainRegions");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "possibleRegions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
        foreach (RivalsCardData _iter43 in PossibleRegions)
        {
          _iter43.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenRegions";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
        foreach (RivalsCardData _iter44 in ChosenRegions)
        {
          _iter44.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      EOGTradeMasterGainRegions other = that as EOGTradeMasterGainRegions;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Two instances are equal when both lists match under TCollections.Equals. A null or an
      // object of another type returns false before any list is touched.
      return TCollections.Equals(PossibleRegions, other.PossibleRegions)
        && TCollections.Equals(ChosenRegions, other.ChosenRegions);
    }
    
    public override int GetHashCode() {
        int hashcode = 0;
        unchecked {
          // Hashes 1 and 2 combine as (1 * 397) ^ 2 = 399. Swapping the two lists generally
          // changes the result, because only the first hash is multiplied.
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleRegions);
          hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ChosenRegions);
        }
        return hashcode;
    }

    /// <summary>
    /// The lists are appended as objects, so their contents appear only as far as the list's own
    /// ToString shows them.
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EOGTradeMasterGainRegions(");
      __sb.Append(", PossibleRegions: ");
      __sb.Append(PossibleRegions);
      __sb.Append(", ChosenRegions: ");
      __sb.Append(ChosenRegions);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
