using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model {
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class RivalsCardDefinitions : TAbstractBase, TBase
	{
		public Dictionary<RivalsCardIds, RivalsGameCardDefinition> Cards;

		public RivalsCardDefinitions() {
		}

		public RivalsCardDefinitions(Dictionary<RivalsCardIds, RivalsGameCardDefinition> cards) : this() {
			this.Cards = cards;
		}

		public static RivalsCardDefinitions CreateEmpty() {
			RivalsCardDefinitions result = new RivalsCardDefinitions();
			result.Cards = new Dictionary<RivalsCardIds, RivalsGameCardDefinition>();
			return result;
		}

		public RivalsCardDefinitions Copy() {
			return Serializer.Clone<RivalsCardDefinitions>(this);
		}

		public RivalsCardDefinitions CopyMeasured(ref Int32 memoryConsumption) {
			return Serializer.Clone<RivalsCardDefinitions>(this, ref memoryConsumption);
		}

		public void Read (TProtocol iprot)
		{
			bool isset_cards = false;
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
								Cards = new Dictionary<RivalsCardIds, RivalsGameCardDefinition>();
								TMap _map183 = iprot.ReadMapBegin();
								for( int _i184 = 0; _i184 < _map183.Count; ++_i184)
								{
									RivalsCardIds _key185;
									RivalsGameCardDefinition _val186;
									_key185 = (RivalsCardIds)iprot.ReadI32();
									_val186 = new RivalsGameCardDefinition();
									_val186.Read(iprot);
									Cards[_key185] = _val186;
								}
								iprot.ReadMapEnd();
							}
							isset_cards = true;
						}
						else { 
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
			if (!isset_cards) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("RivalsCardDefinitions");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "cards";
			field.Type = TType.Map;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Cards.Count));
				foreach (RivalsCardIds _iter187 in Cards.Keys)
				{
					oprot.WriteI32((int)_iter187);
					Cards[_iter187].Write(oprot);
				}
				oprot.WriteMapEnd();
			}
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as RivalsCardDefinitions;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return TCollections.Equals(Cards, other.Cards);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Cards));
			}
			return hashcode;
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("RivalsCardDefinitions(");
			__sb.Append(", Cards: ");
			__sb.Append(Cards);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
