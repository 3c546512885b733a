/*
 * Holds an optional base resource type and an optional commodity type as a Thrift struct, and
 * moves them to and from a Thrift protocol stream. Read and Write mirror each other: Write emits
 * only the non-null fields, under IDs 1 and 2, and Read fills only the fields it finds. A null
 * value therefore round-trips as an absent field. Equals, GetHashCode and ToString treat null as a
 * valid state for both values.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
	[Serializable]
	public class ResourceTypeToChoose_GameActionState : TAbstractBase, TBase {
		/// <summary>
		/// Null means no value is set; Write then leaves field 1 out of the stream.
		/// </summary>
		public BaseResourceType? ChosenResourceType;
		public CakResourceType? ChosenCommodityType;
		/// <summary>
		/// Both fields start as null, so an empty object writes as a struct holding only the stop
		/// marker.
		/// </summary>
		public static ResourceTypeToChoose_GameActionState CreateEmpty()
		{
			var newObj = new ResourceTypeToChoose_GameActionState();
			return newObj;
		}

		public ResourceTypeToChoose_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		/// <summary>
		/// memoryConsumption is passed by reference to the clone call, so that call can update the
		/// caller's counter.
		/// </summary>
		public ResourceTypeToChoose_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		/// <summary>
		/// Neither field is required, so a stream with no fields reads without error. Fields
		/// missing from the stream keep whatever value the object already had, which is null on a
		/// fresh instance.
		/// </summary>
		public void Read (TProtocol iprot)
		{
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
						// The cast does not check that the number names a defined enum member, so
						// any 32-bit value is accepted.
						ChosenResourceType = (BaseResourceType)iprot.ReadI32 ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32) {
						ChosenCommodityType = (CakResourceType)iprot.ReadI32 ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				// Unknown field IDs are skipped, and so are known IDs that arrive with an
				// unexpected wire type, so the rest of the struct can still be read.
				default: 
					TProtocolUtil.Skip (iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd ();
			}
			iprot.ReadStructEnd ();
		}

		public void Write(TProtocol oprot) {
			var struc = new TStruct("ResourceTypeToChoose_GameActionState");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			if (ChosenResourceType != null)
				{
				field.Name = "chosenResourceType";
				field.Type = TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)ChosenResourceType);
				oprot.WriteFieldEnd();
			}
			if (ChosenCommodityType != null)
				{
				field.Name = "chosenCommodityType";
				field.Type = TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)ChosenCommodityType);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as ResourceTypeToChoose_GameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return System.Object.Equals(ChosenResourceType, other.ChosenResourceType)
				&& System.Object.Equals(ChosenCommodityType, other.ChosenCommodityType);
		}

		/// <summary>
		/// Example: with ChosenResourceType null and the commodity hashing to h, the first step
		/// gives 0 and the second gives 0 * 397 ^ h = h. The unchecked block lets the multiply wrap
		/// instead of throwing.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (ChosenResourceType == null ? 0 : ChosenResourceType.GetHashCode());
				hashcode = (hashcode * 397) ^ (ChosenCommodityType == null ? 0 : ChosenCommodityType.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ResourceTypeToChoose_GameActionState(");
			bool __first = true;
			if (ChosenResourceType != null) {
				if(!__first) { sb.Append(", "); }
				__first = false;
				sb.Append("ChosenResourceType: ");
				sb.Append(ChosenResourceType);
			}
			if (ChosenCommodityType != null) {
				if(!__first) { sb.Append(", "); }
				__first = false;
				sb.Append("ChosenCommodityType: ");
				sb.Append(ChosenCommodityType);
			}
			sb.Append (")");
			return sb.ToString();
		}
	}
}
