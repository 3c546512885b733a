/*
 * Carries a required resource count and an optional CardBundleModel selection, and moves both
 * through a Thrift TProtocol as field IDs 1 and 2. Write always emits the count and emits the
 * bundle only when it is set. Read accepts the fields in any order, skips unknown or mistyped
 * ones, and rejects input that lacks the count. Equals, GetHashCode and ToString work on the
 * values of the same two fields, and Copy and CopyMeasured pass the instance to
 * Thrift.Utilities.Serializer.Clone.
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
  	public class ProgressCardSaboteur_GameActionState : TAbstractBase, TBase
  {
  	
  		/// <summary>
  		/// Field ID 1, and required on read. Write emits it even when it is 0, so the default value
  		/// still arrives as present.
  		/// </summary>
  		public int ResourcesToHandOver;

  		/// <summary>
  		/// Field ID 2, and optional. When it is null, Write leaves it out, Equals treats two nulls
  		/// as equal and the hash contributes 0.
  		/// </summary>
  		public CardBundleModel ChosenResources;

  	public ProgressCardSaboteur_GameActionState() {
  	}

  	/// <summary>
  	/// Sets only the required count; ChosenResources stays null until it is assigned or read.
  	/// </summary>
  	public ProgressCardSaboteur_GameActionState(int resourcesToHandOver) : this() {
  		this.ResourcesToHandOver = resourcesToHandOver;
  	}

    public static ProgressCardSaboteur_GameActionState CreateEmpty() {
  		ProgressCardSaboteur_GameActionState structInstance = new ProgressCardSaboteur_GameActionState();
  		return structInstance;
  	}

    public ProgressCardSaboteur_GameActionState Copy() {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// memoryConsumption is passed by reference, so Serializer.Clone can update the caller's
    /// running total.
    /// </summary>
    public ProgressCardSaboteur_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

  	public void Read (TProtocol iprot)
  	{
  		// Records whether field 1 arrived. The flag is checked only after the whole struct has
  		// been consumed, so a missing count raises INVALID_DATA after ReadStructEnd, not partway
  		// through the stream.
  		bool isset_resourcesToHandOver = false;

  		iprot.ReadStructBegin();
  		while (true)
  		{
  			TField field = iprot.ReadFieldBegin();
  			// A Stop field ends the struct; the fields before it may come in any order.
  			if (field.Type == TType.Stop) { 
  				break;
  			}
  			switch (field.ID)
  			{
  				case 1:
  					if (field.Type == TType.I32) {
  						ResourcesToHandOver = iprot.ReadI32();
  						isset_resourcesToHandOver = true;
  					} else { 
  						// A field 1 with the wrong wire type is skipped and does not count as set,
  						// so it still fails the required check after the loop.
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				case 2:
  					if (field.Type == TType.Struct) {
  						// A new bundle is allocated for each occurrence. If field 2 is absent,
  						// whatever ChosenResources held before Read is left in place.
  						ChosenResources = new CardBundleModel();
  						ChosenResources.Read(iprot);
  					} else { 
  						TProtocolUtil.Skip(iprot, field.Type);
  					}
  					break;
  				default: 
  					// Unknown field IDs are skipped rather than rejected, so extra fields are
  					// tolerated.
  					TProtocolUtil.Skip(iprot, field.Type);
  					break;
  			}
  			iprot.ReadFieldEnd();
  		}
  		iprot.ReadStructEnd();
  		if (!isset_resourcesToHandOver)
  			throw new TProtocolException(TProtocolException.INVALID_DATA);
  	}

  	public void Write(TProtocol oprot) {
  		TStruct struc = new TStruct("ProgressCardSaboteur_GameActionState");
  		oprot.WriteStructBegin(struc);
  		TField field = new TField();
  		field.Name = "resourcesToHandOver";
  		field.Type = TType.I32;
  		field.ID = 1;
  		oprot.WriteFieldBegin(field);
  		oprot.WriteI32(ResourcesToHandOver);
  		oprot.WriteFieldEnd();
  		if (ChosenResources != null) {
  			field.Name = "chosenResources";
  			field.Type = TType.Struct;
  			field.ID = 2;
  			oprot.WriteFieldBegin(field);
  			ChosenResources.Write(oprot);
  			oprot.WriteFieldEnd();
  		}
  		oprot.WriteFieldStop();
  		oprot.WriteStructEnd();
  	}

  	public override bool Equals(object that) {
  		var other = that as ProgressCardSaboteur_GameActionState;
  		if (other == null) return false;
  		if (ReferenceEquals(this, other)) return true;
  		return System.Object.Equals(ResourcesToHandOver, other.ResourcesToHandOver)
  			&& System.Object.Equals(ChosenResources, other.ChosenResources);
  	}

  	public override int GetHashCode() {
  		int hashcode = 0;
  		unchecked {
  			// Worked example: a count of 3 with no bundle gives (0*397)^3 = 3, then 3*397^0 =
  			// 1191. The unchecked block lets larger values wrap around instead of throwing.
  			hashcode = (hashcode * 397) ^ (ResourcesToHandOver.GetHashCode());
  			hashcode = (hashcode * 397) ^ ((ChosenResources == null) ? 0 : ChosenResources.GetHashCode());
  		}
  		return hashcode;
  	}

  	public override string ToString() {
  		StringBuilder __sb = new StringBuilder("ProgressCardSaboteur_GameActionState(");
  		__sb.Append(", ResourcesToHandOver: ");
  		__sb.Append(ResourcesToHandOver);
  		if (ChosenResources != null) {
  			__sb.Append(", ChosenResources: ");
  			__sb.Append(ChosenResources== null ? "<null>" : ChosenResources.ToString());
  		}
  		__sb.Append(")");
  		return __sb.ToString();
  	}

  }

}
