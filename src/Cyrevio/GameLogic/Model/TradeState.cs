using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class TradeState : TAbstractBase, TBase {
		public int InitByPlayerId;
		public Dictionary<int, TradeOffer> Accepted;
		public Dictionary<int, TradeOffer> Denied;
		public int SelectedTradePlayerId;
		public bool? CanceledOrFinished;
		public TradeOffer Offer;

		public TradeState()
		{
		}

		public TradeState(int initByPlayerId, Dictionary<int, TradeOffer> accepted, Dictionary<int, TradeOffer> denied, int selectedTradePlayerId, TradeOffer offer) : this()
		{
			this.InitByPlayerId = initByPlayerId;
			this.Accepted = accepted;
			this.Denied = denied;
			this.SelectedTradePlayerId = selectedTradePlayerId;
			this.Offer = offer;
		}

		public static TradeState CreateEmpty()
		{
			return new TradeState  {
				Accepted = new Dictionary<int, TradeOffer>(),
				Denied = new Dictionary<int, TradeOffer>(),
				Offer = TradeOffer.CreateEmpty(),
			};
		}

		public TradeState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public TradeState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}


		public void Read (TProtocol iprot)
		{
			bool isset_initByPlayerId = false;
			bool isset_accepted = false;
			bool isset_denied = false;
			bool isset_selectedTradePlayerId = false;
			bool isset_offer = false;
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
						if (field.Type == TType.I32) {
							InitByPlayerId = iprot.ReadI32();
							isset_initByPlayerId = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == TType.Map) {
							{
								Accepted = new Dictionary<int, TradeOffer>();
								TMap _map0 = iprot.ReadMapBegin();
								for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
								{
									int _key2;
									TradeOffer _val3;
									_key2 = iprot.ReadI32();
									_val3 = new TradeOffer();
									_val3.Read(iprot);
									Accepted[_key2] = _val3;
								}
								iprot.ReadMapEnd();
							}
							isset_accepted = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == TType.Map) {
							{
								Denied = new Dictionary<int, TradeOffer>();
								TMap _map4 = iprot.ReadMapBegin();
								for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
								{
									int _key6;
									TradeOffer _val7;
									_key6 = iprot.ReadI32();
									_val7 = new TradeOffer();
									_val7.Read(iprot);
									Denied[_key6] = _val7;
								}
								iprot.ReadMapEnd();
							}
							isset_denied = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == TType.I32) {
							SelectedTradePlayerId = iprot.ReadI32();
							isset_selectedTradePlayerId = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == TType.Bool) {
							CanceledOrFinished = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == TType.Struct) {
							Offer = new TradeOffer();
							Offer.Read(iprot);
							isset_offer = true;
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
			if (!isset_initByPlayerId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_accepted)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_denied)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_selectedTradePlayerId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_offer)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("TradeState");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "initByPlayerId";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(InitByPlayerId);
			oprot.WriteFieldEnd();
			field.Name = "accepted";
			field.Type = TType.Map;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Accepted.Count));
				foreach (int _iter8 in Accepted.Keys)
				{
					oprot.WriteI32(_iter8);
					Accepted[_iter8].Write(oprot);
				}
				oprot.WriteMapEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "denied";
			field.Type = TType.Map;
			field.ID = 5;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Denied.Count));
				foreach (int _iter9 in Denied.Keys)
				{
					oprot.WriteI32(_iter9);
					Denied[_iter9].Write(oprot);
				}
				oprot.WriteMapEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "selectedTradePlayerId";
			field.Type = TType.I32;
			field.ID = 6;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(SelectedTradePlayerId);
			oprot.WriteFieldEnd();
			if (CanceledOrFinished != null) {
				field.Name = "canceledOrFinished";
				field.Type = TType.Bool;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(CanceledOrFinished.Value);
				oprot.WriteFieldEnd();
			}
			field.Name = "offer";
			field.Type = TType.Struct;
			field.ID = 8;
			oprot.WriteFieldBegin(field);
			Offer.Write(oprot);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as TradeState;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(InitByPlayerId, other.InitByPlayerId)
				&& TCollections.Equals(Accepted, other.Accepted)
				&& TCollections.Equals(Denied, other.Denied)
				&& System.Object.Equals(SelectedTradePlayerId, other.SelectedTradePlayerId)
				&& System.Object.Equals(CanceledOrFinished, other.CanceledOrFinished)
				&& System.Object.Equals(Offer, other.Offer);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (InitByPlayerId.GetHashCode());
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Accepted));
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Denied));
				hashcode = (hashcode * 397) ^ (SelectedTradePlayerId.GetHashCode());
				hashcode = (hashcode * 397) ^ (CanceledOrFinished == null ? 0 : CanceledOrFinished.GetHashCode());
				hashcode = (hashcode * 397) ^ (Offer.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			var __sb = new StringBuilder("TradeState(");
			__sb.Append(", InitByPlayerId: ");
			__sb.Append(InitByPlayerId);
			__sb.Append(", Accepted: ");
			__sb.Append(Accepted);
			__sb.Append(", Denied: ");
			__sb.Append(Denied);
			__sb.Append(", SelectedTradePlayerId: ");
			__sb.Append(SelectedTradePlayerId);
			if (CanceledOrFinished != null) {
				__sb.Append(", CanceledOrFinished: ");
				__sb.Append(CanceledOrFinished);
			}
			__sb.Append(", Offer: ");
			__sb.Append(Offer== null ? "<null>" : Offer.ToString());
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
