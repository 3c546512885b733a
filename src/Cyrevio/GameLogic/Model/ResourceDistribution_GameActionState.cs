/*
 * Holds a two-level map from HexGridPosition to an int-keyed dictionary of CardBundleModel values,
 * serialized as the single required Thrift field 1. Write emits an outer map header (Struct keys,
 * Map values), then for each position an inner header (I32 keys, Struct values) followed by its
 * pairs; Read rebuilds both levels in the same nesting. Because positions are dictionary keys,
 * lookups and the handling of duplicates depend on HexGridPosition's Equals and GetHashCode.
 * CreateEmpty supplies an empty outer map, so the instance can be written directly.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  	public class ResourceDistribution_GameActionState : TAbstractBase, TBase
  {
  	
  		/// <summary>
  		/// Field ID 1, required. Write indexes it and every inner dictionary without null checks,
  		/// so neither level and no bundle may be null when serializing.
  		/// </summary>
  		public Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> ResourcesPerPlayerPerTile;

  	public ResourceDistribution_GameActionState() {
  	}

  	/// <summary>
  	/// Keeps the caller's dictionary reference; nothing is copied.
  	/// </summary>
  	public ResourceDistribution_GameActionState(Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>> resourcesPerPlayerPerTile) : this() {
  		this.ResourcesPerPlayerPerTile = resourcesPerPlayerPerTile;
  	}

    public static ResourceDistribution_GameActionState CreateEmpty() {
  		return new ResourceDistribution_GameActionState {
        ResourcesPerPlayerPerTile = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>(),
  		};
  	}

    public ResourceDistribution_GameActionState Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ResourceDistribution_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

  	public void Read (TProtocol iprot)
  	{
  		// Set only after both map levels have been read completely; a missing field 1 raises
  		// INVALID_DATA after ReadStructEnd.
  		bool isset_resourcesPerPlayerPerTile = false;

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
  					if (field.Type == TType.Map) {
  						{
  							// A fresh outer map replaces any previous one each time field 1 is
  							// read.
  							ResourcesPerPlayerPerTile = new Dictionary<HexGridPosition, Dictionary<int, CardBundleModel>>();
  							TMap _map20 = iprot.ReadMapBegin();
  							for( int _i21 = 0; _i21 < _map20.Count; ++_i21)
  							{
  								HexGridPosition _key22;
  								Dictionary<int, CardBundleModel> _val23;
  								// Each key is read as a full struct before its inner map, in the
  								// same order that Write emits them.
  								_key22 = new HexGridPosition();
  								_key22.Read(iprot);
  								{
  									_val23 = new Dictionary<int, CardBundleModel>();
  									TMap _map24 = iprot.ReadMapBegin();
  									for( int _i25 = 0; _i25 < _map24.Count; ++_i25)
  									{
  										int _key26;
  										CardBundleModel _val27;
  										_key26 = iprot.ReadI32();
  										_val27 = new CardBundleModel();
  										_val27.Read(iprot);
  										// Assigning through the indexer means a repeated int key
  										// overwrites the earlier bundle instead of throwing.
  										_val23[_key26] = _val27;
  									}
  									iprot.ReadMapEnd();
  								}
  								// The same rule applies at the outer level. If two keys read as
  								// equal under HexGridPosition's equality, the later inner map wins
  								// and the outer Count ends up smaller than the header count.
  								ResourcesPerPlayerPerTile[_key22] = _val23;
  							}
  							iprot.ReadMapEnd();
  						}
  						isset_resourcesPerPlayerPerTile = true;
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
  		if (!isset_resourcesPerPlayerPerTile)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  	}

  	public void Write(TProtocol oprot) {
  		TStruct struc = new TStruct("ResourceDistribution_GameActionState");
  		oprot.WriteStructBegin(struc);
  		TField field = new TField();
  		field.Name = "resourcesPerPlayerPerTile";
  		field.Type = TType.Map;
  		field.ID = 1;
  		oprot.WriteFieldBegin(field);
  		{
  			// Example: one position holding two bundles writes an outer header with count 1, the
  			// position, an inner header with count 2, then two I32 and bundle pairs.
  			oprot.WriteMapBegin(new TMap(TType.Struct, TType.Map, ResourcesPerPlayerPerTile.Count));
  			foreach (HexGridPosition _iter28 in ResourcesPerPlayerPerTile.Keys)
  			{
  				_iter28.Write(oprot);
  				{
  					oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ResourcesPerPlayerPerTile[_iter28].Count));
  					// Each value is fetched back through the indexer by key. The iteration follows
  					// the dictionary's Keys order, and Read does not depend on that order.
  					foreach (int _iter29 in ResourcesPerPlayerPerTile[_iter28].Keys)
  					{
  						oprot.WriteI32(_iter29);
  						ResourcesPerPlayerPerTile[_iter28][_iter29].Write(oprot);
  					}
  					oprot.WriteMapEnd();
  				}
  			}
  			oprot.WriteMapEnd();
  		}
  		oprot.WriteFieldEnd();
  		oprot.WriteFieldStop();
  		oprot.WriteStructEnd();
  	}

  	public override bool Equals(object that) {
  		var other = that as ResourceDistribution_GameActionState;
  		if (other == null) return false;
  		if (ReferenceEquals(this, other)) return true;
  		// Compares the nested maps through TCollections rather than by reference.
  		return TCollections.Equals(ResourcesPerPlayerPerTile, other.ResourcesPerPlayerPerTile);
  	}

  	public override int GetHashCode() {
  		int hashcode = 0;
  		unchecked {
  			hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ResourcesPerPlayerPerTile);
  		}
  		return hashcode;
  	}

  	public override string ToString() {
  		StringBuilder __sb = new StringBuilder("ResourceDistribution_GameActionState(");
  		__sb.Append(", ResourcesPerPlayerPerTile: ");
  		__sb.Append(ResourcesPerPlayerPerTile);
  		__sb.Append(")");
  		return __sb.ToString();
  	}

  }

}
