/*
 * Wraps one optional CardBundleModel as Thrift field 1. The field is written only when it is
 * non-null and read back with no required-field check. A struct holding only a Stop therefore
 * reads successfully and leaves Resources as it was, which is null for an instance built by the
 * constructor or CreateEmpty.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  	public class ResourceDistributionFromBank : TAbstractBase, TBase
  {
  	
  		/// <summary>
  		/// Null means absent: Write skips it, Equals treats two nulls as equal and the hash becomes
  		/// 0.
  		/// </summary>
  		public CardBundleModel Resources;

  	public ResourceDistributionFromBank() {
  	}

    public static ResourceDistributionFromBank CreateEmpty() {
  		ResourceDistributionFromBank structInstance = new ResourceDistributionFromBank();
  		return structInstance;
  	}

    public ResourceDistributionFromBank Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ResourceDistributionFromBank CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

  	public void Read (TProtocol iprot)
  	{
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
  					if (field.Type == TType.Struct) {
  						// Each occurrence allocates a new bundle, so a repeated field 1 replaces
  						// the earlier one.
  						Resources = new CardBundleModel();
  						Resources.Read(iprot);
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
  		// No required-field validation follows, so any well-formed struct is accepted, even an
  		// empty one.
  		iprot.ReadStructEnd();
  	}

  	public void Write(TProtocol oprot) {
  		TStruct struc = new TStruct("ResourceDistributionFromBank");
  		oprot.WriteStructBegin(struc);
  		TField field = new TField();
  		if (Resources != null) {
  			field.Name = "resources";
  			field.Type = TType.Struct;
  			field.ID = 1;
  			oprot.WriteFieldBegin(field);
  			Resources.Write(oprot);
  			oprot.WriteFieldEnd();
  		}
  		oprot.WriteFieldStop();
  		oprot.WriteStructEnd();
  	}

  	public override bool Equals(object that) {
  		var other = that as ResourceDistributionFromBank;
  		if (other == null) return false;
  		if (ReferenceEquals(this, other)) return true;
  		return System.Object.Equals(Resources, other.Resources);
  	}

  	public override int GetHashCode() {
  		int hashcode = 0;
  		unchecked {
  			// With a null bundle the result is 0; otherwise it is 0*397 XOR the bundle's hash,
  			// which is simply that hash.
  			hashcode = (hashcode * 397) ^ ((Resources == null) ? 0 : Resources.GetHashCode());
  		}
  		return hashcode;
  	}

  	public override string ToString() {
  		StringBuilder __sb = new StringBuilder("ResourceDistributionFromBank(");
  		// The __first flag controls the separator. With a single field it is always true when
  		// checked, so the output is either "ResourceDistributionFromBank()" or
  		// "ResourceDistributionFromBank(Resources: ...)".
  		bool __first = true;
  		if (Resources != null) {
  			if(!__first) { __sb.Append(", "); }
  			__first = false;
  			__sb.Append("Resources: ");
  			__sb.Append(Resources== null ? "<null>" : Resources.ToString());
  		}
  		__sb.Append(")");
  		return __sb.ToString();
  	}

  }

}
