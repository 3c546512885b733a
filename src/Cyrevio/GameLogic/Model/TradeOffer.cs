using System;
using System.Text;
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class TradeOffer : TAbstractBase, TBase {
		public CardBundleModel Give;
		public CardBundleModel Want;

		public TradeOffer()
		{
		}

		public TradeOffer(CardBundleModel give, CardBundleModel want) : this()
		{
			this.Give = give;
			this.Want = want;
		}

		public static TradeOffer CreateEmpty()
		{
			return new TradeOffer  {
				Give = CardBundleModel.CreateEmpty(),
				Want = CardBundleModel.CreateEmpty(),
			};
		}

		public TradeOffer Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public TradeOffer CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}


		public void Read (TProtocol iprot)
		{
			bool isset_give = false;
			bool isset_want = false;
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
					case 2:
						if (field.Type == TType.Struct) {
							Give = new CardBundleModel();
							Give.Read(iprot);
							isset_give = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.Struct) {
							Want = new CardBundleModel();
							Want.Read(iprot);
							isset_want = true;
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
			if (!isset_give)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_want)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("TradeOffer");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "give";
			field.Type = TType.Struct;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			Give.Write(oprot);
			oprot.WriteFieldEnd();
			field.Name = "want";
			field.Type = TType.Struct;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			Want.Write(oprot);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as TradeOffer;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(Give, other.Give)
				&& System.Object.Equals(Want, other.Want);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (Give.GetHashCode());
				hashcode = (hashcode * 397) ^ (Want.GetHashCode());
			}
			return hashcode;
		}

		public override string ToString() {
			var __sb = new StringBuilder("TradeOffer(");
			__sb.Append(", Give: ");
			__sb.Append(Give== null ? "<null>" : Give.ToString());
			__sb.Append(", Want: ");
			__sb.Append(Want== null ? "<null>" : Want.ToString());
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
