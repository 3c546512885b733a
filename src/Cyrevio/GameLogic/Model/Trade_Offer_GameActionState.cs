/*
 * Combines a trade offer with two booleans, CanAccept and AcceptedOffer, as one Thrift struct.
 * Read loops over tagged fields until the stop marker. It needs Offer as a struct at ID 1 and both
 * flags as Bool at IDs 2 and 3, and throws INVALID_DATA afterwards if any was absent or mistyped.
 * Write emits all three fields in ID order. Copy and CopyMeasured go through the serializer's
 * Clone. Equals and GetHashCode cover every member.
 */
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class Trade_Offer_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required struct at field ID 1. Write and GetHashCode dereference it unconditionally, so
        /// it must be non-null.
        /// </summary>
        public TradeOffer Offer;

        /// <summary>
        /// Required boolean at field ID 2; false until set.
        /// </summary>
        public bool CanAccept;

        /// <summary>
        /// Required boolean at field ID 3; false until set.
        /// </summary>
        public bool AcceptedOffer;

        public Trade_Offer_GameActionState()
        {
        }

        public Trade_Offer_GameActionState(TradeOffer offer, bool canAccept, bool acceptedOffer) : this()
        {
            this.Offer = offer;
            this.CanAccept = canAccept;
            this.AcceptedOffer = acceptedOffer;
        }

        /// <summary>
        /// Only Offer needs an instance; both flags keep their default of false.
        /// </summary>
        public static Trade_Offer_GameActionState CreateEmpty()
        {
            return new Trade_Offer_GameActionState()
            {
                Offer = TradeOffer.CreateEmpty()
            };
        }

        public Trade_Offer_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public Trade_Offer_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            // The ref counter goes straight to the Clone overload, which alone updates it.
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Reads into this object. Since all three members are required, a successful read
        /// overwrites each of them.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            bool isset_offer = false;
            bool isset_canAccept = false;
            bool isset_acceptedOffer = false;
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
                        if (field.Type == TType.Struct) {
                            Offer = new TradeOffer();
                            Offer.Read(iprot);
                            isset_offer = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        // A field 2 whose header carries another wire type is skipped. That leaves
                        // isset_canAccept false, so the check below throws.
                        if (field.Type == TType.Bool) {
                            CanAccept = iprot.ReadBool();
                            isset_canAccept = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.Bool) {
                            AcceptedOffer = iprot.ReadBool();
                            isset_acceptedOffer = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // IDs other than 1 to 3 are skipped whole, so unknown fields are tolerated.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            // Every missing or mistyped field produces the same INVALID_DATA error, so the
            // exception does not tell which field failed.
            if (!isset_offer)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_canAccept)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_acceptedOffer)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Trade_Offer_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "offer";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            // Offer is written without a null check, unlike the optional members of other structs.
            Offer.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "canAccept";
            field.Type = TType.Bool;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(CanAccept);
            oprot.WriteFieldEnd();
            field.Name = "acceptedOffer";
            field.Type = TType.Bool;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(AcceptedOffer);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Trade_Offer_GameActionState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The two flags are boxed and compared by value, so this matches a field-by-field ==.
            // Offer uses its own Equals.
            return System.Object.Equals(Offer, other.Offer)
                && System.Object.Equals(CanAccept, other.CanAccept)
                && System.Object.Equals(AcceptedOffer, other.AcceptedOffer)
;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Worked case: if Offer hashes to 1, CanAccept is true (1) and AcceptedOffer is
                // false (0), the steps give 1, then 397 ^ 1 = 396, then 396 * 397 ^ 0 = 157212.
                hashcode = (hashcode * 397) ^ Offer.GetHashCode();
                hashcode = (hashcode * 397) ^ CanAccept.GetHashCode();
                hashcode = (hashcode * 397) ^ AcceptedOffer.GetHashCode();
            }
            return hashcode;
        }

        public override string ToString()
        {
            // The bools are appended as True or False; Offer shows as <null> when unset.
            var __sb = new System.Text.StringBuilder("Trade_Offer_GameActionState(");
            __sb.Append(", Offer: ");
            __sb.Append(Offer== null ? "<null>" : Offer.ToString());
            __sb.Append(", CanAccept: ");
            __sb.Append(CanAccept);
            __sb.Append(", AcceptedOffer: ");
            __sb.Append(AcceptedOffer);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
