/*
 * Holds two lists of hex positions, LandPositions and WaterPositions, plus a SelectedType, as a
 * Thrift struct with all three fields required. Write emits the lists under IDs 1 and 2 and
 * SelectedType as an I32 under ID 3. Read accepts the fields in any order because it dispatches on
 * field ID, and throws afterwards if any field is missing. Lists keep their element order through
 * a round trip, and Equals and GetHashCode combine all three values.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
	[Serializable]
	public class Seafarer_SelectLandOrWaterTile_GameActionState : TAbstractBase, TBase {

		public List<HexGridPosition> LandPositions;

		public List<HexGridPosition> WaterPositions;

		/// <summary>
		/// A plain enum with no null state, so it is always written; an instance that was never
		/// assigned holds the numeric value 0.
		/// </summary>
		public GamePieceType SelectedType;

		public Seafarer_SelectLandOrWaterTile_GameActionState() {
		}

		public Seafarer_SelectLandOrWaterTile_GameActionState(List<HexGridPosition> landPositions, List<HexGridPosition> waterPositions, GamePieceType selectedType) : this() {
			this.LandPositions = landPositions;
			this.WaterPositions = waterPositions;
			this.SelectedType = selectedType;
		}
		/// <summary>
		/// Both lists are non-null so the empty object can be written; SelectedType stays at its
		/// numeric default of 0.
		/// </summary>
		public static Seafarer_SelectLandOrWaterTile_GameActionState CreateEmpty()
		{
			return new Seafarer_SelectLandOrWaterTile_GameActionState {
				LandPositions = new List<HexGridPosition>(),
				WaterPositions = new List<HexGridPosition>(),
			};
		}

		public Seafarer_SelectLandOrWaterTile_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		public Seafarer_SelectLandOrWaterTile_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		public void Read (TProtocol iprot)
		{
			// One flag per field, because an empty list or a SelectedType of 0 is valid data, so
			// presence cannot be inferred from the values.
			bool isset_landPositions = false;
			bool isset_waterPositions = false;
			bool isset_selectedType = false;
			TField field;
			iprot.ReadStructBegin ();
			while (true) {
				field = iprot.ReadFieldBegin ();
				if (field.Type == TType.Stop) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == TType.List) {
						// A fresh list is created per read, so positions from an earlier read are
						// discarded instead of appended to.
						LandPositions = new List<HexGridPosition>();
						TList _list81 = iprot.ReadListBegin();
						for( int _i82 = 0; _i82 < _list81.Count; ++_i82)
						{
							HexGridPosition _elem83;
							_elem83 = new HexGridPosition();
							_elem83.Read (iprot);
							LandPositions.Add(_elem83);
						}
						iprot.ReadListEnd();
						isset_landPositions = true;
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.List) {
						WaterPositions = new List<HexGridPosition>();
						TList _list84 = iprot.ReadListBegin();
						for( int _i85 = 0; _i85 < _list84.Count; ++_i85)
						{
							HexGridPosition _elem86;
							_elem86 = new HexGridPosition();
							_elem86.Read (iprot);
							WaterPositions.Add(_elem86);
						}
						iprot.ReadListEnd();
						isset_waterPositions = true;
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.I32) {
						// The cast accepts any 32-bit value, whether or not it is a defined
						// GamePieceType member.
						SelectedType = (GamePieceType)iprot.ReadI32 ();
						isset_selectedType = true;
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
			if (!isset_landPositions)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_waterPositions)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			// The checks fire in field order, each with the same INVALID_DATA error.
			if (!isset_selectedType)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			var struc = new TStruct("Seafarer_SelectLandOrWaterTile_GameActionState");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			field.Name = "landPositions";
			field.Type = TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// The list header carries the element type and count up front; Read uses that count to
			// know how many positions follow.
			oprot.WriteListBegin(new TList(TType.Struct, LandPositions.Count));
			foreach (HexGridPosition _iter87 in LandPositions)
			{
				_iter87.Write(oprot);
			}
			oprot.WriteListEnd();
			oprot.WriteFieldEnd();
			field.Name = "waterPositions";
			field.Type = TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteListBegin(new TList(TType.Struct, WaterPositions.Count));
			foreach (HexGridPosition _iter88 in WaterPositions)
			{
				_iter88.Write(oprot);
			}
			oprot.WriteListEnd();
			oprot.WriteFieldEnd();
			field.Name = "selectedType";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			// The enum is written as its underlying integer, matching the I32 cast in Read.
			oprot.WriteI32((int)SelectedType);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as Seafarer_SelectLandOrWaterTile_GameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Lists are compared element by element, so the same positions in a different order
			// make the objects unequal.
			return TCollections.Equals(LandPositions, other.LandPositions)
				&& TCollections.Equals(WaterPositions, other.WaterPositions)
				&& System.Object.Equals(SelectedType, other.SelectedType);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ TCollections.GetHashCode(LandPositions);
				hashcode = (hashcode * 397) ^ TCollections.GetHashCode(WaterPositions);
				// All three values are chained with the 397 multiplier; unchecked lets the product
				// wrap on overflow.
				hashcode = (hashcode * 397) ^ SelectedType.GetHashCode();
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("Seafarer_SelectLandOrWaterTile_GameActionState(");
			sb.Append(", LandPositions: ");
			// Appending a list uses its own ToString, not a listing of the positions.
			sb.Append(LandPositions);
			sb.Append(", WaterPositions: ");
			sb.Append(WaterPositions);
			sb.Append(", SelectedType: ");
			sb.Append(SelectedType);
			sb.Append (")");
			return sb.ToString();
		}
	}
}
