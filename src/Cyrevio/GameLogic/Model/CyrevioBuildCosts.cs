/*
 * Maps each CyrevioBuildCostType to a CardBundleModel and serializes that map as required Thrift
 * field 1, with keys as I32 values and each bundle written by its own Write. Read rebuilds the map
 * from scratch and fails if the field is missing. Equality and hashing cover the whole map through
 * TCollections.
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
  public class CyrevioBuildCosts : TAbstractBase, TBase
  {

    /// <summary>
    /// Field 1 on the wire, where it is also named "Costs".
    /// </summary>
    public Dictionary<CyrevioBuildCostType, CardBundleModel> Costs;
    public CyrevioBuildCosts()
    {
    }

    /// <summary>
    /// The parameter has the same name as the field, so this.Costs is needed to reach the field.
    /// </summary>
    public CyrevioBuildCosts(Dictionary<CyrevioBuildCostType, CardBundleModel> Costs) : this()
    {
      this.Costs = Costs;
    }

    /// <summary>
    /// A non-null empty map, so Write can emit a map with zero entries.
    /// </summary>
    public static CyrevioBuildCosts CreateEmpty() {
        return new CyrevioBuildCosts()
        {
            Costs = new Dictionary<CyrevioBuildCostType, CardBundleModel>(),
        };
    }

    public CyrevioBuildCosts Copy() {
      return Serializer.Clone<CyrevioBuildCosts>(this);
    }

    public CyrevioBuildCosts CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<CyrevioBuildCosts>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_Costs = false;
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
            if (field.Type == TType.Map) {
              {
                // Replaced rather than merged, so any entries present before Read are lost.
                Costs = new Dictionary<CyrevioBuildCostType, CardBundleModel>();
                TMap _map25 = iprot.ReadMapBegin();
                for( int _i26 = 0; _i26 < _map25.Count; ++_i26)
                {
                  // Any int is accepted as a key, with no check that it names a defined
                  // CyrevioBuildCostType.
                  CyrevioBuildCostType _key27 = (CyrevioBuildCostType)iprot.ReadI32();
                  CardBundleModel _val28 = new CardBundleModel();
                  _val28.Read(iprot);
                  // If a key is repeated in the input, the last bundle read is kept.
                  Costs[_key27] = _val28;
                }
                iprot.ReadMapEnd();
              }
              isset_Costs = true;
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
      // Also reached when field 1 arrived with a non-map type and was skipped.
      if (!isset_Costs)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CyrevioBuildCosts");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Costs";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The declared count drives Read's loop, so it must match the number of entries emitted
        // below.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Costs.Count));
        foreach (CyrevioBuildCostType _iter29 in Costs.Keys)
        {
          oprot.WriteI32((int)_iter29);
          Costs[_iter29].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      CyrevioBuildCosts other = that as CyrevioBuildCosts;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(this.Costs, other.Costs);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With a single field the result is just the map's hash h, since (0*397)^h equals h.
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Costs);
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("CyrevioBuildCosts(");
      __sb.Append(", Costs: ");
      __sb.Append(Costs);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
