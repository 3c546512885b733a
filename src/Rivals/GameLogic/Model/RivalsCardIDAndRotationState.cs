using System;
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
	public class RivalsCardIDAndRotationState : TAbstractBase, TBase
	{
		public RivalsCardIds CardID;

		public RotationStates RotationState;

		public RivalsCardIDAndRotationState() {
		}

		public RivalsCardIDAndRotationState(RivalsCardIds cardID, RotationStates rotationState) : this() {
			this.CardID = cardID;
			this.RotationState = rotationState;
		}

		public static RivalsCardIDAndRotationState CreateEmpty() {
			RivalsCardIDAndRotationState result = new RivalsCardIDAndRotationState();
			return result;
		}

		public RivalsCardIDAndRotationState Copy() {
			return Serializer.Clone<RivalsCardIDAndRotationState>(this);
		}

		public RivalsCardIDAndRotationState CopyMeasured(ref Int32 memoryConsumption) {
			return Serializer.Clone<RivalsCardIDAndRotationState>(this, ref memoryConsumption);
		}

		public void Read (TProtocol iprot)
		{
			bool isset_cardID = false;
			bool isset_rotationState = false;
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
						if (field.Type == TType.I32) {
							CardID = (RivalsCardIds)iprot.ReadI32();
							isset_cardID = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.I32) {
							RotationState = (RotationStates)iprot.ReadI32();
							isset_rotationState = true;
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
			if (!isset_cardID) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_rotationState) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("RivalsCardIDAndRotationState");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "cardID";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)CardID);
			oprot.WriteFieldEnd();
			field.Name = "rotationState";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)RotationState);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as RivalsCardIDAndRotationState;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(CardID, other.CardID)
				&& System.Object.Equals(RotationState, other.RotationState);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ CardID.GetHashCode();
				hashcode = (hashcode * 397) ^ RotationState.GetHashCode();
			}
			return hashcode;
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("RivalsCardIDAndRotationState(");
			__sb.Append(", CardID: ");
			__sb.Append(CardID);
			__sb.Append(", RotationState: ");
			__sb.Append(RotationState);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
