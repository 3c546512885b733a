	/*
	 * Holds the X and Y coordinates of a card on a grid and carries them over a Thrift protocol as
	 * two required 32-bit fields. Equality and hashing go by the two values, so positions read
	 * from the wire work as dictionary keys, as in the selected-fields map of the build cost
	 * object. Copy and CopyMeasured hand the work to the Thrift serializer's clone helper.
	 */
	using System;
	using System.Text;
	using Thrift;
	using Thrift.Protocol;

	namespace Rivals.GameLogic.Model
	{
		[Serializable]
		public class CardGridPosition : TAbstractBase, TBase
		{		  
			public int PositionX;
		  
			public int PositionY;
			public CardGridPosition()
			{
			}
		  
			public CardGridPosition(int positionX, int positionY) : this()
			{
				PositionX = positionX;
				PositionY = positionY;
			}

			/// <summary>
			/// Same as the parameterless constructor: both coordinates are 0.
			/// </summary>
			public static CardGridPosition CreateEmpty()
			{
				CardGridPosition result = new CardGridPosition();

				return result;
			}
				
			public CardGridPosition Copy()
			{
				return Thrift.Utilities.Serializer.Clone(this);
			}

			public CardGridPosition CopyMeasured(ref int memoryConsumption)
			{
				return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
			}

			/// <summary>
			/// Both fields are required; if either is absent, or arrives with a type other than I32
			/// and is skipped, the read ends with a TProtocolException.
			/// </summary>
			public void Read (TProtocol iprot)
			{
				bool isset_PositionX = false;
				bool isset_PositionY = false;
				TField field;

				iprot.ReadStructBegin();
				while (true)
				{
					field = iprot.ReadFieldBegin();
					if (field.Type == TType.Stop)
					{ 
						break;
					}
					switch(field.ID)
					{
					case (short)1:
						if (field.Type == TType.I32) {
							PositionX = iprot.ReadI32();
							isset_PositionX = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case (short)2:
						if (field.Type == TType.I32) {
							PositionY = iprot.ReadI32();
							isset_PositionY = true;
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
				if (!isset_PositionX)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
				if (!isset_PositionY)
					throw new TProtocolException(TProtocolException.INVALID_DATA);
			}

			public void Write(TProtocol oprot) {
				TStruct struc = new TStruct("CardGridPosition");
				oprot.WriteStructBegin(struc);
				TField field = new TField();
				field.Name = "positionX";
				field.Type = TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PositionX);
				oprot.WriteFieldEnd();
				field.Name = "positionY";
				field.Type = TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PositionY);
				oprot.WriteFieldEnd();
				oprot.WriteFieldStop();
				oprot.WriteStructEnd();
			}

			/// <summary>
			/// Compares the coordinates only, so two separate instances at (2, 3) are equal.
			/// </summary>
			public override bool Equals(object that) {
				var other = that as CardGridPosition;
				if (other == null) return false;
				if (ReferenceEquals(this, other)) return true;
				return System.Object.Equals(PositionX, other.PositionX)
					&& System.Object.Equals(PositionY, other.PositionY);
			}

			/// <summary>
			/// Example: X = 2 and Y = 3 give 2 after the first step, then 2 * 397 = 794 and 794 ^ 3
			/// = 793. Changing a coordinate of an instance already used as a dictionary key changes
			/// its hash, and that key can then no longer be found.
			/// </summary>
			public override int GetHashCode() {
				int hashcode = 0;
				unchecked {
					hashcode = (hashcode * 397) ^ PositionX.GetHashCode();
					hashcode = (hashcode * 397) ^ PositionY.GetHashCode();
				}
				return hashcode;
			}

			public override string ToString() {
				StringBuilder __sb = new StringBuilder("CardGridPosition(");
				__sb.Append(", PositionX: ");
				__sb.Append(PositionX);
				__sb.Append(", PositionY: ");
				__sb.Append(PositionY);
				__sb.Append(")");
				return __sb.ToString();
			}

		}

	}
