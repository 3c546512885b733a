/*
 * Carries a map from integer keys to card bundles as a Thrift struct with one required field.
 * Write emits the map under ID 1 with an I32 key type and a struct value type, and each bundle
 * writes itself. Read rebuilds the map by reading a key and then letting a fresh CardBundleModel
 * read its bundle from the same stream. Read rejects a stream that lacks the map.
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
	public class ResourcesFromPlayers_GameActionState : TAbstractBase, TBase {

		/// <summary>
		/// Write expects this to be non-null; CreateEmpty supplies an empty dictionary, while the
		/// parameterless constructor leaves it null.
		/// </summary>
		public Dictionary<int, CardBundleModel> Resources;

		public ResourcesFromPlayers_GameActionState() {
		}

		public ResourcesFromPlayers_GameActionState(Dictionary<int, CardBundleModel> resources) : this() {
			this.Resources = resources;
		}
		public static ResourcesFromPlayers_GameActionState CreateEmpty()
		{
			return new ResourcesFromPlayers_GameActionState {
				Resources = new Dictionary<int, CardBundleModel>(),
			};
		}

		public ResourcesFromPlayers_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		public ResourcesFromPlayers_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		public void Read (TProtocol iprot)
		{
			bool isset_resources = false;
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
						// A new dictionary replaces any previous one, so entries from an earlier
						// read never mix with the new ones.
						Resources = new Dictionary<int, CardBundleModel>();
						TMap _map56 = iprot.ReadMapBegin();
						for( int _i57 = 0; _i57 < _map56.Count; ++_i57)
						{
							int _key58;
							CardBundleModel _val59;
							_key58 = iprot.ReadI32 ();
							_val59 = new CardBundleModel();
							_val59.Read (iprot);
							// The indexer overwrites, so a key that repeats in the stream keeps
							// the last bundle instead of throwing as Add would.
							Resources[_key58] = _val59;
						}
						iprot.ReadMapEnd();
						isset_resources = true;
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
			// Checked only after the struct end has been read, so the whole struct is consumed
			// even when this exception is thrown.
			if (!isset_resources)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			var struc = new TStruct("ResourcesFromPlayers_GameActionState");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			field.Name = "resources";
			field.Type = TType.Map;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			// The header count comes from Resources.Count, and the loop that follows writes
			// exactly that many key/value pairs.
			oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Resources.Count));
			foreach (int _iter60 in Resources.Keys)
			{
				oprot.WriteI32(_iter60);
				Resources[_iter60].Write(oprot);
			}
			oprot.WriteMapEnd();
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as ResourcesFromPlayers_GameActionState;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Two instances match when their maps hold equal contents, not only when they share
			// the same dictionary object.
			return TCollections.Equals(Resources, other.Resources);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Resources);
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ResourcesFromPlayers_GameActionState(");
			sb.Append(", Resources: ");
			sb.Append(Resources);
			sb.Append (")");
			return sb.ToString();
		}
	}
}
