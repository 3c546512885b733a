/*
 * Holds two lists of hex grid positions, Sources and Destinations, and serializes them as required
 * Thrift list fields 1 and 2. Each position is framed by its own Read and Write, so this class
 * only writes the list headers and counts around them. Nothing here ties the two lists together:
 * Read, Write, Equals and hashing treat each list on its own, and lists of different lengths are
 * accepted. CreateEmpty gives two empty lists, which is what Write needs, since it reads Count
 * from both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CyrevioBoardShuffleState : TAbstractBase, TBase
  {

    /// <summary>
    /// Field 1; positions keep the order in which they were written.
    /// </summary>
    public List<HexGridPosition> Sources;

    /// <summary>
    /// Field 2; independent of Sources in both length and content.
    /// </summary>
    public List<HexGridPosition> Destinations;
    /// <summary>
    /// Both lists stay null, and Write would fail on them.
    /// </summary>
    public CyrevioBoardShuffleState()
    {
    }

    /// <summary>
    /// Keeps the caller's list references, so later changes to those lists show up in this object.
    /// </summary>
    public CyrevioBoardShuffleState(List<HexGridPosition> sources, List<HexGridPosition> destinations) : this()
    {
      this.Sources = sources;
      this.Destinations = destinations;
    }

    public static CyrevioBoardShuffleState CreateEmpty() {
        return new CyrevioBoardShuffleState()
        {
            Sources = new List<HexGridPosition>(),
            Destinations = new List<HexGridPosition>(),
        };
    }

    public CyrevioBoardShuffleState Copy() {
      return Serializer.Clone<CyrevioBoardShuffleState>(this);
    }

    public CyrevioBoardShuffleState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<CyrevioBoardShuffleState>(this, ref memoryConsumption);
    }

    /// <summary>
    /// Reads fields until Stop and rebuilds each list field from its header count, skipping fields
    /// with the wrong type or an unknown ID. Both lists must appear, or INVALID_DATA is thrown
    /// after the struct ends.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_sources = false;
      bool isset_destinations = false;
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
                // A new list is made for each read; a zero count leaves it empty but present,
                // which still passes the required check.
                Sources = new List<HexGridPosition>();
                TList _list9 = iprot.ReadListBegin();
                // Runs header Count times, and each pass consumes one full HexGridPosition struct
                // from the stream.
                for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  HexGridPosition _elem11 = new HexGridPosition();
                  _elem11.Read(iprot);
                  Sources.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
              isset_sources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // The same pattern as Sources, reading into a separate list.
                Destinations = new List<HexGridPosition>();
                TList _list12 = iprot.ReadListBegin();
                for( int _i13 = 0; _i13 < _list12.Count; ++_i13)
                {
                  HexGridPosition _elem14 = new HexGridPosition();
                  _elem14.Read(iprot);
                  Destinations.Add(_elem14);
                }
                iprot.ReadListEnd();
              }
              isset_destinations = true;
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
      // Checked after ReadStructEnd, so a missing list is noticed only once the whole struct has
      // been consumed.
      if (!isset_sources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_destinations)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioBoardShuffleState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "sources";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header's element type is Struct, matching the HexGridPosition reads on the other
        // side.
        oprot.WriteListBegin(new TList(TType.Struct, Sources.Count));
        foreach (HexGridPosition _iter15 in Sources)
        {
          _iter15.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "destinations";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Destinations.Count));
        foreach (HexGridPosition _iter16 in Destinations)
        {
          _iter16.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      CyrevioBoardShuffleState other = that as CyrevioBoardShuffleState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Both lists must match under TCollections.Equals; equal Sources with different Destinations
      // still compare unequal.
      return TCollections.Equals(this.Sources, other.Sources)
        && TCollections.Equals(this.Destinations, other.Destinations);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With list hashes a and b the result is (a*397)^b, so swapping the contents of the two
        // lists usually changes the hash.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Sources);
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Destinations);
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("CyrevioBoardShuffleState(");
      __sb.Append(", Sources: ");
      __sb.Append(Sources);
      __sb.Append(", Destinations: ");
      __sb.Append(Destinations);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
