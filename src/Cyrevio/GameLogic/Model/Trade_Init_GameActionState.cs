/*
 * Carries a ratio bundle and a trade offer as one Thrift struct, and moves it to and from a
 * TProtocol stream. Read walks the tagged fields until the stop marker. It fills Ratio from field
 * 3 and Offer from field 4, then rejects input that lacked either. Write emits both fields in that
 * order. Copy and CopyMeasured go through the Thrift serializer's Clone. Equals and GetHashCode
 * combine both members, so both must be set before hashing or writing.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    /// <summary>
    /// initial state
    /// </summary>
    [System.Serializable]
    public class Trade_Init_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required; it travels as field ID 3. Write and GetHashCode call into it unconditionally,
        /// so a null here throws NullReferenceException.
        /// </summary>
        public CardBundleModel Ratio;

        /// <summary>
        /// Required; it travels as field ID 4, with the same non-null expectation as Ratio.
        /// </summary>
        public TradeOffer Offer;

        public Trade_Init_GameActionState()
        {
        }

        /// <summary>
        /// Sets both required members, which leaves the instance ready for Write and GetHashCode.
        /// </summary>
        public Trade_Init_GameActionState(CardBundleModel ratio, TradeOffer offer) : this()
        {
            this.Ratio = ratio;
            this.Offer = offer;
        }

        /// <summary>
        /// Gives both members empty instances, so a fresh object can be written or hashed without
        /// dereferencing null.
        /// </summary>
        public static Trade_Init_GameActionState CreateEmpty()
        {
            return new Trade_Init_GameActionState()
            {
                Ratio = CardBundleModel.CreateEmpty(),
                Offer = TradeOffer.CreateEmpty()
            };
        }

        public Trade_Init_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        /// <summary>
        /// memoryConsumption is passed by reference straight to the matching Clone overload; this
        /// method does nothing else with it.
        /// </summary>
        public Trade_Init_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fills this existing instance in place instead of returning a new one.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            bool isset_ratio = false;
            bool isset_offer = false;
            TField field;
            iprot.ReadStructBegin();
            while (true)
            {
                field = iprot.ReadFieldBegin();
                // A Stop header ends the struct; each field before it is consumed inside the loop.
                if (field.Type == TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    // If the ID matches but the wire type is not Struct, the field is skipped
                    // rather than rejected. Its isset flag then stays false, so the check after
                    // the loop throws.
                    case 3:
                        if (field.Type == TType.Struct) {
                            Ratio = new CardBundleModel();
                            Ratio.Read(iprot);
                            isset_ratio = true;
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
                    // Any ID other than 3 or 4 is skipped whole, so unknown fields do not stop the
                    // read.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // A missing required field raises INVALID_DATA only after ReadStructEnd, so the stream
            // is already past this struct.
            if (!isset_ratio)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_offer)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Trade_Init_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "ratio";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            Ratio.Write(oprot);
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

        public override bool Equals(object that)
        {
            var other = that as Trade_Init_GameActionState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(Ratio, other.Ratio)
                && System.Object.Equals(Offer, other.Offer)
;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Starting from 0, the first step leaves Ratio's hash unchanged. If Ratio hashed
                // to 2 and Offer to 5, the result is (2 * 397) ^ 5 = 794 ^ 5 = 799.
                hashcode = (hashcode * 397) ^ Ratio.GetHashCode();
                hashcode = (hashcode * 397) ^ Offer.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Trade_Init_GameActionState(");
            __sb.Append(", Ratio: ");
            __sb.Append(Ratio== null ? "<null>" : Ratio.ToString());
            __sb.Append(", Offer: ");
            __sb.Append(Offer== null ? "<null>" : Offer.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
