/*
 * Stores two turn numbers, RobbedInTurn and MovedInTurn, as a Thrift struct with both fields
 * required. Write always emits both as I32 fields 1 and 2. Read throws a TProtocolException if
 * either is missing once the struct has been read. Equality and hashing use only these two
 * integers.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
	[Serializable]
	public class Robber : TAbstractBase, TBase {

		public int RobbedInTurn;

		public int MovedInTurn;

		/// <summary>
		/// Both turn numbers start at 0 here and in CreateEmpty.
		/// </summary>
		public Robber() {}

		public Robber(int robbedInTurn, int movedInTurn) : this() {
			this.RobbedInTurn = robbedInTurn;
			this.MovedInTurn = movedInTurn;
		}
		public static Robber CreateEmpty()
		{
			var newObj = new Robber();
			return newObj;
		}

		public Robber Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);}

		public Robber CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);}

		/// <summary>
		/// Each isset flag tracks one required field, because 0 is a legal turn value and cannot
		/// mark absence.
		/// </summary>
		public void Read (TProtocol iprot)
		{
			bool isset_robbedInTurn = false;
			bool isset_movedInTurn = false;
			TField field;
			iprot.ReadStructBegin ();
			while (true) {
				field = iprot.ReadFieldBegin ();
				if (field.Type == TType.Stop) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == TType.I32) {
						RobbedInTurn = iprot.ReadI32 ();
						isset_robbedInTurn = true;
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32) {
						MovedInTurn = iprot.ReadI32 ();
						isset_movedInTurn = true;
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
			// The checks run in field order, so a stream lacking both fails on RobbedInTurn first;
			// either way the same INVALID_DATA error is raised.
			if (!isset_robbedInTurn)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_movedInTurn)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		/// <summary>
		/// Both fields are written unconditionally because Read requires them.
		/// </summary>
		public void Write(TProtocol oprot) {
			var struc = new TStruct("Robber");
			oprot.WriteStructBegin(struc);
			var field = new TField();
			field.Name = "robbedInTurn";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(RobbedInTurn);
			oprot.WriteFieldEnd();
			field.Name = "movedInTurn";
			field.Type = TType.I32;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(MovedInTurn);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as Robber;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return System.Object.Equals(RobbedInTurn, other.RobbedInTurn)
				&& System.Object.Equals(MovedInTurn, other.MovedInTurn);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				// Example: RobbedInTurn 2 and MovedInTurn 3 give 0 * 397 ^ 2 = 2, then 2 * 397 ^ 3
				// = 794 ^ 3 = 793.
				hashcode = (hashcode * 397) ^ RobbedInTurn.GetHashCode();
				hashcode = (hashcode * 397) ^ MovedInTurn.GetHashCode();
			}
			return hashcode;
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("Robber(");
			sb.Append(", RobbedInTurn: ");
			sb.Append(RobbedInTurn);
			sb.Append(", MovedInTurn: ");
			sb.Append(MovedInTurn);
			sb.Append (")");
			return sb.ToString();
		}
	}
}
