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
	public class RivalsBoardState : TAbstractBase, TBase
	{
		public List<RivalsPrincipalityState> Principalities;

		public RivalsBoardState() {
		}

		public RivalsBoardState(List<RivalsPrincipalityState> principalities) : this() {
			this.Principalities = principalities;
		}

		public static RivalsBoardState CreateEmpty() {
			RivalsBoardState result = new RivalsBoardState();
			result.Principalities = new List<RivalsPrincipalityState>();
			return result;
		}

		public RivalsBoardState Copy() {
			return Serializer.Clone<RivalsBoardState>(this);
		}

		public RivalsBoardState CopyMeasured(ref Int32 memoryConsumption) {
			return Serializer.Clone<RivalsBoardState>(this, ref memoryConsumption);
		}

		public void Read (TProtocol iprot)
		{
			bool isset_principalities = false;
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
						if (field.Type == TType.List) {
							{
								Principalities = new List<RivalsPrincipalityState>();
								TList _list1 = iprot.ReadListBegin();
								for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									RivalsPrincipalityState _elem3;
									_elem3 = new RivalsPrincipalityState();
									_elem3.Read(iprot);
									Principalities.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
							isset_principalities = true;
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
			if (!isset_principalities) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("RivalsBoardState");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "principalities";
			field.Type = TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.Struct, Principalities.Count));
				foreach (RivalsPrincipalityState _iter4 in Principalities)
				{
					_iter4.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as RivalsBoardState;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return TCollections.Equals(Principalities, other.Principalities);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Principalities));
			}
			return hashcode;
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("RivalsBoardState(");
			__sb.Append(", Principalities: ");
			__sb.Append(Principalities);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
