using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model {
	/// <summary>
	/// Card tactic class to handle gaining regions
	/// </summary>
	
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class EOTVoyageOfPlunderGainRegions : TAbstractBase, TBase
	{
		public List<RivalsCardData> PossibleRegions;

		public List<RivalsCardData> ChosenRegions;

		public int MaxAmountOfResources;

		public EOTVoyageOfPlunderGainRegions() {
		}

		public EOTVoyageOfPlunderGainRegions(List<RivalsCardData> possibleRegions, List<RivalsCardData> chosenRegions, int maxAmountOfResources) : this() {
			this.PossibleRegions = possibleRegions;
			this.ChosenRegions = chosenRegions;
			this.MaxAmountOfResources = maxAmountOfResources;
		}

		public static EOTVoyageOfPlunderGainRegions CreateEmpty() {
			EOTVoyageOfPlunderGainRegions result = new EOTVoyageOfPlunderGainRegions();
			result.PossibleRegions = new List<RivalsCardData>();
			result.ChosenRegions = new List<RivalsCardData>();
			return result;
		}

		public EOTVoyageOfPlunderGainRegions Copy() {
			return Serializer.Clone<EOTVoyageOfPlunderGainRegions>(this);
		}

		public EOTVoyageOfPlunderGainRegions CopyMeasured(ref Int32 memoryConsumption) {
			return Serializer.Clone<EOTVoyageOfPlunderGainRegions>(this, ref memoryConsumption);
		}

		public void Read (TProtocol iprot)
		{
			bool isset_possibleRegions = false;
			bool isset_chosenRegions = false;
			bool isset_maxAmountOfResources = false;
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
								PossibleRegions = new List<RivalsCardData>();
								TList _list167 = iprot.ReadListBegin();
								for( int _i168 = 0; _i168 < _list167.Count; ++_i168)
								{
									RivalsCardData _elem169;
									_elem169 = new RivalsCardData();
									_elem169.Read(iprot);
									PossibleRegions.Add(_elem169);
								}
								iprot.ReadListEnd();
							}
							isset_possibleRegions = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.List) {
							{
								ChosenRegions = new List<RivalsCardData>();
								TList _list170 = iprot.ReadListBegin();
								for( int _i171 = 0; _i171 < _list170.Count; ++_i171)
								{
									RivalsCardData _elem172;
									_elem172 = new RivalsCardData();
									_elem172.Read(iprot);
									ChosenRegions.Add(_elem172);
								}
								iprot.ReadListEnd();
							}
							isset_chosenRegions = true;
						}
						else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.I32) {
							MaxAmountOfResources = iprot.ReadI32();
							isset_maxAmountOfResources = true;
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
			if (!isset_possibleRegions) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_chosenRegions) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
			if (!isset_maxAmountOfResources) {
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			}
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("EOTVoyageOfPlunderGainRegions");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "possibleRegions";
			field.Type = TType.List;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.Struct, PossibleRegions.Count));
				foreach (RivalsCardData _iter173 in PossibleRegions)
				{
					_iter173.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "chosenRegions";
			field.Type = TType.List;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			{
				oprot.WriteListBegin(new TList(TType.Struct, ChosenRegions.Count));
				foreach (RivalsCardData _iter174 in ChosenRegions)
				{
					_iter174.Write(oprot);
				}
				oprot.WriteListEnd();
			}
			oprot.WriteFieldEnd();
			field.Name = "maxAmountOfResources";
			field.Type = TType.I32;
			field.ID = 3;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32(MaxAmountOfResources);
			oprot.WriteFieldEnd();
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as EOTVoyageOfPlunderGainRegions;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return TCollections.Equals(PossibleRegions, other.PossibleRegions)
				&& TCollections.Equals(ChosenRegions, other.ChosenRegions)
				&& System.Object.Equals(MaxAmountOfResources, other.MaxAmountOfResources);
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(PossibleRegions));
				hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(ChosenRegions));
				hashcode = (hashcode * 397) ^ MaxAmountOfResources.GetHashCode();
			}
			return hashcode;
		}

		public override string ToString() {
			StringBuilder __sb = new StringBuilder("EOTVoyageOfPlunderGainRegions(");
			__sb.Append(", PossibleRegions: ");
			__sb.Append(PossibleRegions);
			__sb.Append(", ChosenRegions: ");
			__sb.Append(ChosenRegions);
			__sb.Append(", MaxAmountOfResources: ");
			__sb.Append(MaxAmountOfResources);
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
