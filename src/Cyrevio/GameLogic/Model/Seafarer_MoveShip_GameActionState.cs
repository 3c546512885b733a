/*
 * Maps each ship position to the list of hex positions it may move to, and stores a MovedShip
 * position alongside, as a Thrift struct whose two fields are both required. Write emits the map
 * under ID 1 as struct keys with list values, each list carrying its own element count, then
 * MovedShip under ID 2. Read walks the same nesting to rebuild a dictionary of lists.
 * HexGridPosition reads and writes itself, so the layout of a single position is defined there.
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
	public class Seafarer_MoveShip_GameActionState : TAbstractBase, TBase {

		/// <summary>
		/// The keys are HexGridPosition objects, so the dictionary's lookups depend on that type's
		/// Equals and GetHashCode.
		/// </summary>
		public Dictionary<HexGridPosition, List<HexGridPosition>> PossibleMovePositionsPerShip;

		public HexGridPosition MovedShip;

		public Seafarer_MoveShip_GameActionState() {
		}

		public Seafarer_MoveShip_GameActionState(Dictionary<HexGridPosition, List<HexGridPosition>> possibleMovePositionsPerShip, HexGridPosition movedShip) : this() {
			this.PossibleMovePositionsPerShip = possibleMovePositionsPerShip;
			this.MovedShip = movedShip;
		}
		/// <summary>
		/// Unlike the parameterless constructor, this yields an object Write can handle, since
		/// Write dereferences both the map and MovedShip.
		/// </summary>
		public static Seafarer_MoveShip_GameActionState CreateEmpty()
		{
			return new Seafarer_MoveShip_GameActionState {
				PossibleMovePositionsPerShip = new Dictionary<HexGridPosition, List<HexGridPosition>>(),
				MovedShip = HexGridPosition.CreateEmpty(),
			};
		}

		public Seafarer_MoveShip_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		public Seafarer_MoveShip_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		public void Read (TProtocol iprot)
		{
			bool isset_possibleMovePositionsPerShip = false;
			bool isset_movedShip = false;
			TField field;
			iprot.ReadStructBegin ();
			while (true) {
				field = iprot.ReadFieldBegin ();
				if (field.Type == TType.Stop) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == TType.Map) {
						// A new dictionary replaces the old one on each read, so no earlier
						// entries survive.
						PossibleMovePositionsPerShip = new Dictionary<HexGridPosition, List<HexGridPosition>>();
						TMap _map72 = iprot.ReadMapBegin();
						for( int _i73 = 0; _i73 < _map72.Count; ++_i73)
						{
							HexGridPosition _key74;
							List<HexGridPosition> _val75;
							// The key struct is read first and its list follows directly; this
							// order matches Write and cannot be swapped.
							_key74 = new HexGridPosition();
							_key74.Read (iprot);
							{
								_val75 = new List<HexGridPosition>();
								TList _list76 = iprot.ReadListBegin();
								for( int _i77 = 0; _i77 < _list76.Count; ++_i77)
								{
									HexGridPosition _elem78;
									_elem78 = new HexGridPosition();
									_elem78.Read (iprot);
									_val75.Add(_elem78);
								}
								iprot.ReadListEnd();
							}
							// Indexer assignment, so a key repeated in the stream keeps the last
							// list read.
							PossibleMovePositionsPerShip[_key74] = _val75;
						}
						iprot.ReadMapEnd();
						isset_possibleMovePositionsPerShip = true;
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.Struct) {
						MovedShip = new HexGridPosition();
						MovedShip.Read (iprot);
						isset_movedShip = true;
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
			if (!isset_possibleMovePositionsPerShip)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			// Both fields are required; missing either one throws after the struct end has been
			// read.
			if (!isset_movedShip)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			var struc = new TStruct("Seafarer_MoveShip_GameActionState");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			field.Name = "possibleMovePositionsPerShip";
			field.Type = TType.Map;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// Example: one ship with two targets writes a map header (Struct, List, 1), the ship's
			// position, a list header (Struct, 2), and then the two positions.
			oprot.WriteMapBegin(new TMap(TType.Struct, TType.List, PossibleMovePositionsPerShip.Count));
			foreach (HexGridPosition _iter79 in PossibleMovePositionsPerShip.Keys)
			{
				_iter79.Write(oprot);
				// Each list gets its own header with its count, which Read uses to know how many
				// positions belong to this key.
				oprot.WriteListBegin(new TList(TType.Struct, PossibleMovePositionsPerShip[_iter79].Count));
				foreach (HexGridPosition _iter80 in PossibleMovePositionsPerShip[_iter79])
				{
					_iter80.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteMapEnd();
			oprot.WriteFieldEnd();
			field.Name = "movedShip";
			field.Type = TType.Struct;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			MovedShip.Write(oprot);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as Seafarer_MoveShip_GameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// The map is compared by contents, and MovedShip through HexGridPosition's Equals.
			return TCollections.Equals(PossibleMovePositionsPerShip, other.PossibleMovePositionsPerShip)
				&& System.Object.Equals(MovedShip, other.MovedShip);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleMovePositionsPerShip);
				// MovedShip is hashed directly, so it must be non-null when hashing.
				hashcode = (hashcode * 397) ^ MovedShip.GetHashCode();
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("Seafarer_MoveShip_GameActionState(");
			sb.Append(", PossibleMovePositionsPerShip: ");
			sb.Append(PossibleMovePositionsPerShip);
			sb.Append(", MovedShip: ");
			sb.Append(MovedShip== null ? "<null>" : MovedShip.ToString());
			sb.Append (")");
			return sb.ToString();
		}
	}
}
