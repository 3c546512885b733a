/*
 * Records how many resources are to be chosen and, optionally, the chosen bundle, as a Thrift
 * struct. The count is required under ID 1 and is always written. The bundle is optional under ID
 * 2 and is written only when non-null. Read restores both, throws if the count is absent, and
 * accepts a stream without the bundle.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
	[Serializable]
	public class ResourcesToChoose_GameActionState : TAbstractBase, TBase {

		/// <summary>
		/// Required on the wire; a default or CreateEmpty instance holds 0.
		/// </summary>
		public int ResourcesToChoose;

		/// <summary>
		/// Null until set; Write then omits field 2, and reading that stream back leaves it null on
		/// a fresh instance.
		/// </summary>
		public CardBundleModel ChosenResources;

		public ResourcesToChoose_GameActionState() {}

		public ResourcesToChoose_GameActionState(int resourcesToChoose) : this() {
			this.ResourcesToChoose = resourcesToChoose;
		}
		public static ResourcesToChoose_GameActionState CreateEmpty()
		{
			var newObj = new ResourcesToChoose_GameActionState();
			return newObj;
		}

		public ResourcesToChoose_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		public ResourcesToChoose_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		public void Read (TProtocol iprot)
		{
			bool isset_resourcesToChoose = false;
			TField field;
			iprot.ReadStructBegin ();
			while (true) {
				field = iprot.ReadFieldBegin ();
				if (field.Type == TType.Stop) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == TType.I32) {
						ResourcesToChoose = iprot.ReadI32 ();
						isset_resourcesToChoose = true;
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.Struct) {
						// A fresh bundle object is created for each read, so this instance never
						// shares it with an earlier value.
						ChosenResources = new CardBundleModel();
						ChosenResources.Read (iprot);
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				default: 
					TProtocolUtil.Skip (iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
			// Only the count is required. The check runs after the stream has been consumed up to
			// the struct end.
			if (!isset_resourcesToChoose)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			var struc = new TStruct("ResourcesToChoose_GameActionState");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			field.Name = "resourcesToChoose";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(ResourcesToChoose);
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

		public override bool Equals(object that)
		{
			var other = that as ResourcesToChoose_GameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Object.Equals boxes the ints and compares their values. For the bundle, two nulls
			// count as equal; otherwise CardBundleModel's own Equals decides.
			return System.Object.Equals(ResourcesToChoose, other.ResourcesToChoose)
				&& System.Object.Equals(ChosenResources, other.ChosenResources);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				// int.GetHashCode returns the value itself, so a count of 3 with no bundle gives
				// (0 * 397 ^ 3) * 397 ^ 0 = 1191.
				hashcode = (hashcode * 397) ^ ResourcesToChoose.GetHashCode();
				hashcode = (hashcode * 397) ^ (ChosenResources == null ? 0 : ChosenResources.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ResourcesToChoose_GameActionState(");
			sb.Append(", ResourcesToChoose: ");
			sb.Append(ResourcesToChoose);
			if (ChosenResources != null) {
				sb.Append(", ChosenResources: ");
				sb.Append(ChosenResources== null ? "<null>" : ChosenResources.ToString());
			}
			sb.Append (")");
			return sb.ToString();
		}
	}
}
