using System;
using System.Text;
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class Trade_Finish_GameActionState : TAbstractBase, TBase {
		public int AcceptedPlayerId;
		public TradeOffer Offer;

		public Trade_Finish_GameActionState()
		{
		}

		public Trade_Finish_GameActionState(int acceptedPlayerId, TradeOffer offer) : this()
		{
			this.AcceptedPlayerId = acceptedPlayerId;
			this.Offer = offer;
		}

		public static Trade_Finish_GameActionState CreateEmpty()
		{
			return new Trade_Finish_GameActionState  {
				Offer = TradeOffer.CreateEmpty(),
			};
		}

		public Trade_Finish_GameActionState Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public Trade_Finish_GameActionState CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}


		public void Read (TProtocol iprot)
		{
			bool isset_acceptedPlayerId = false;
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
							AcceptedPlayerId = iprot.ReadI32();
							isset_acceptedPlayerId = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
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
			if (!isset_acceptedPlayerId)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_offer)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("Trade_Finish_GameActionState");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "acceptedPlayerId";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(AcceptedPlayerId);
			oprot.WriteFieldEnd();
			field.Name = "offer";
			field.Type = TType.Struct;
			field.ID = 4;
			oprot.WriteFieldBegin(field);
			Offer.Write(oprot);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as Trade_Finish_GameActionState;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(AcceptedPlayerId, other.AcceptedPlayerId)
				&& System.Object.Equals(Offer, other.Offer);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (AcceptedPlayerId.GetHashCode());
				hashcode = (hashcode * 397) ^ (Offer.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			var __sb = new StringBuilder("Trade_Finish_GameActionState(");
			__sb.Append(", AcceptedPlayerId: ");
			__sb.Append(AcceptedPlayerId);
			__sb.Append(", Offer: ");
			__sb.Append(Offer== null ? "<null>" : Offer.ToString());
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
