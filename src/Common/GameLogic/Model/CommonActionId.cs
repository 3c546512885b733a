/*
 * Wraps a single game action id that belongs to either the Cyrevio or the Rivals game, held in two
 * nullable enum fields, of which each factory method sets one. The id reads and writes itself as a
 * Thrift struct, with the Cyrevio id as I32 field 1 and the Rivals id as I32 field 2. Copy and
 * CopyMeasured clone it through the Thrift Serializer. Equality, hashing, ordering and text output
 * are all computed from the two fields.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Rivals.GameLogic.Model;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;


#endregion


namespace Common.GameLogic.Model
{
	[Serializable]
	public class CommonActionId : TAbstractBase, TBase
	{
		/// <summary>
		/// Set by AsCyrevioId; when it has a value, GameType reports Cyrevio and Compare uses it in
		/// preference to RivalsActionId.
		/// </summary>
		public CyrevioGameActionId? CyrevioActionId;
		public RivalsGameActionId? RivalsActionId;

		static public CommonActionId AsCyrevioId(CyrevioGameActionId actionId)
		{
			return new CommonActionId() { CyrevioActionId = actionId };
		}

		static public CommonActionId AsRivalsId(RivalsGameActionId actionId)
		{
			return new CommonActionId() { RivalsActionId = actionId };
		}

		/// <summary>
		/// Orders by the integer value of whichever id is set, checking Cyrevio first, so ids from
		/// different games share one scale: a Cyrevio id of value 3 and a Rivals id of value 3
		/// compare as 0. Each argument must have one id set; with neither, reading
		/// RivalsActionId.Value throws InvalidOperationException.
		/// </summary>
		static public int Compare(CommonActionId a, CommonActionId b)
		{
			int aa = 0;
			if (a.CyrevioActionId.HasValue)
			{
				aa = (int)a.CyrevioActionId.Value;
			}
			else
			{
				aa = (int)a.RivalsActionId.Value;
			}

			int bb = 0;
			if (b.CyrevioActionId.HasValue)
			{
				bb = (int)b.CyrevioActionId.Value;
			}
			else
			{
				bb = (int)b.RivalsActionId.Value;
			}

			return aa.CompareTo(bb);
		}

		/// <summary>
		/// Any instance without a Cyrevio id, including one from CreateEmpty, reports Rivals.
		/// </summary>
		public GameType GameType
		{
			get
			{
				if(CyrevioActionId.HasValue)
				{
					return GameType.Cyrevio;
				}
				else
				{
					return GameType.Rivals;
				}
			}
		} 

		public static CommonActionId CreateEmpty()
		{
			CommonActionId result = new CommonActionId();
			return result;
		}

		/// <summary>
		/// Returns a (deep) copy of this instance.
		/// </summary>
		public CommonActionId Copy()
		{
			return Serializer.Clone<CommonActionId>(this);
		}

		/// <summary>
		/// Same clone as Copy, with the counter passed by reference on to Serializer.Clone.
		/// </summary>
		public CommonActionId CopyMeasured(ref int memoryConsumption)
		{
			return Serializer.Clone<CommonActionId>(this, ref memoryConsumption);
		}

		public void Read(TProtocol iprot)
		{
			TField field;
			iprot.ReadStructBegin();
			// Reads fields until the Stop marker; unknown field ids and fields of an unexpected
			// type are skipped, so extra or retyped fields do not break reading.
			while (true)
			{
				field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop)
				{
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == TType.I32)
						{
							CyrevioActionId = (global::Cyrevio.GameLogic.Model.CyrevioGameActionId)iprot.ReadI32();
						}
						else
						{
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.I32)
						{
							RivalsActionId = (global::Rivals.GameLogic.Model.RivalsGameActionId)iprot.ReadI32();
						}
						else
						{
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
		}

		public void Write(TProtocol oprot)
		{
			TStruct struc = new TStruct("CommonActionId");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			// Unset ids are left out of the stream, so Read leaves them null on the receiving
			// side.
			if (CyrevioActionId != null)
			{
				field.Name = "cyrevioActionId";
				field.Type = TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)CyrevioActionId);
				oprot.WriteFieldEnd();
			}
			if (RivalsActionId != null)
			{
				field.Name = "rivalsActionId";
				field.Type = TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)RivalsActionId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as CommonActionId;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(CyrevioActionId, other.CyrevioActionId)
				&& System.Object.Equals(RivalsActionId, other.RivalsActionId);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				int hash = 0;
				// An unset id contributes 0, and multiplying by 397 before the second XOR makes
				// the order of the two fields matter in the result.
				hash = (hash * 397) ^ (!CyrevioActionId.HasValue ? 0 : CyrevioActionId.GetHashCode());
				hash = (hash * 397) ^ (!RivalsActionId.HasValue ? 0 : RivalsActionId.GetHashCode());
				return hash;
			}
		}

		public override string ToString()
		{
			StringBuilder __sb = new StringBuilder("CommonActionId(");
			bool __first = true;
			// Unset fields are omitted, so an id with only the Cyrevio value prints as
			// CommonActionId(CyrevioActionId: followed by the enum name and a closing parenthesis.
			if (CyrevioActionId != null)
			{
				if (!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("CyrevioActionId: ");
				__sb.Append(CyrevioActionId);
			}
			if (RivalsActionId != null)
			{
				if (!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RivalsActionId: ");
				__sb.Append(RivalsActionId);
			}
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
