using System;
using System.Text;
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
	#if !SILVERLIGHT
	[Serializable]
	#endif
	public class Tile : TAbstractBase, TBase {
		private bool _isStartIsland;
		private int _groupNumber;
		private bool _hasFog;
		private bool _shouldLoseValueChip;
		private int _shuffleGroupNumber;
		public TileTypes Type;
		public bool IsDistributingResources;

		public Tile()
		{
			this.IsDistributingResources = true;
			this._isStartIsland = false;
			this.__isset.isStartIsland = true;
			this._groupNumber = 1;
			this.__isset.groupNumber = true;
			this._hasFog = false;
			this.__isset.hasFog = true;
			this._shouldLoseValueChip = false;
			this.__isset.shouldLoseValueChip = true;
			this._shuffleGroupNumber = 0;
			this.__isset.shuffleGroupNumber = true;
		}

		public Tile(TileTypes type, bool isDistributingResources) : this()
		{
			this.Type = type;
			this.IsDistributingResources = isDistributingResources;
		}

		public bool? IsStartIsland
		{
			get
			{
				return _isStartIsland;
			}
			set
			{
				__isset.isStartIsland = value.HasValue;
				if (value.HasValue) this._isStartIsland = value.Value;
			}
		}

		public int? GroupNumber
		{
			get
			{
				return _groupNumber;
			}
			set
			{
				__isset.groupNumber = value.HasValue;
				if (value.HasValue) this._groupNumber = value.Value;
			}
		}

		public bool? HasFog
		{
			get
			{
				return _hasFog;
			}
			set
			{
				__isset.hasFog = value.HasValue;
				if (value.HasValue) this._hasFog = value.Value;
			}
		}

		public bool? ShouldLoseValueChip
		{
			get
			{
				return _shouldLoseValueChip;
			}
			set
			{
				__isset.shouldLoseValueChip = value.HasValue;
				if (value.HasValue) this._shouldLoseValueChip = value.Value;
			}
		}

		public int? ShuffleGroupNumber
		{
			get
			{
				return _shuffleGroupNumber;
			}
			set
			{
				__isset.shuffleGroupNumber = value.HasValue;
				if (value.HasValue) this._shuffleGroupNumber = value.Value;
			}
		}


		public static Tile CreateEmpty()
		{
			return new Tile();
		}

		public Tile Copy()
		{
			return Thrift.Utilities.Serializer.Clone(this);
		}

		public Tile CopyMeasured(ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
		}

		#if !SILVERLIGHT
		[Serializable]
		#endif
		public struct Isset {
			public bool isStartIsland;
			public bool groupNumber;
			public bool hasFog;
			public bool shouldLoseValueChip;
			public bool shuffleGroupNumber;
		}
		public Isset __isset;

		public void Read (TProtocol iprot)
		{
			bool isset_type = false;
			bool isset_isDistributingResources = false;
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
							Type = (TileTypes)iprot.ReadI32();
							isset_type = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.Bool) {
							IsDistributingResources = iprot.ReadBool();
							isset_isDistributingResources = true;
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.Bool) {
							IsStartIsland = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == TType.I32) {
							GroupNumber = iprot.ReadI32();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == TType.Bool) {
							HasFog = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == TType.Bool) {
							ShouldLoseValueChip = iprot.ReadBool();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == TType.I32) {
							ShuffleGroupNumber = iprot.ReadI32();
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
			if (!isset_type)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
			if (!isset_isDistributingResources)
				throw new TProtocolException(TProtocolException.INVALID_DATA);
		}

		public void Write(TProtocol oprot) {
			TStruct struc = new TStruct("Tile");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			field.Name = "type";
			field.Type = TType.I32;
			field.ID = 1;
			oprot.WriteFieldBegin(field);
			oprot.WriteI32((int)Type);
			oprot.WriteFieldEnd();
			field.Name = "isDistributingResources";
			field.Type = TType.Bool;
			field.ID = 2;
			oprot.WriteFieldBegin(field);
			oprot.WriteBool(IsDistributingResources);
			oprot.WriteFieldEnd();
			if (__isset.isStartIsland) {
				field.Name = "isStartIsland";
				field.Type = TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsStartIsland.Value);
				oprot.WriteFieldEnd();
			}
			if (__isset.groupNumber) {
				field.Name = "groupNumber";
				field.Type = TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(GroupNumber.Value);
				oprot.WriteFieldEnd();
			}
			if (__isset.hasFog) {
				field.Name = "hasFog";
				field.Type = TType.Bool;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(HasFog.Value);
				oprot.WriteFieldEnd();
			}
			if (__isset.shouldLoseValueChip) {
				field.Name = "shouldLoseValueChip";
				field.Type = TType.Bool;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(ShouldLoseValueChip.Value);
				oprot.WriteFieldEnd();
			}
			if (__isset.shuffleGroupNumber) {
				field.Name = "shuffleGroupNumber";
				field.Type = TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ShuffleGroupNumber.Value);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that) {
			var other = that as Tile;
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			return System.Object.Equals(Type, other.Type)
				&& System.Object.Equals(IsDistributingResources, other.IsDistributingResources)
				&& ((__isset.isStartIsland == other.__isset.isStartIsland) && ((!__isset.isStartIsland) || (System.Object.Equals(IsStartIsland, other.IsStartIsland))))
				&& ((__isset.groupNumber == other.__isset.groupNumber) && ((!__isset.groupNumber) || (System.Object.Equals(GroupNumber, other.GroupNumber))))
				&& ((__isset.hasFog == other.__isset.hasFog) && ((!__isset.hasFog) || (System.Object.Equals(HasFog, other.HasFog))))
				&& ((__isset.shouldLoseValueChip == other.__isset.shouldLoseValueChip) && ((!__isset.shouldLoseValueChip) || (System.Object.Equals(ShouldLoseValueChip, other.ShouldLoseValueChip))))
				&& ((__isset.shuffleGroupNumber == other.__isset.shuffleGroupNumber) && ((!__isset.shuffleGroupNumber) || (System.Object.Equals(ShuffleGroupNumber, other.ShuffleGroupNumber))));
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (Type.GetHashCode());
				hashcode = (hashcode * 397) ^ (IsDistributingResources.GetHashCode());
				hashcode = (hashcode * 397) ^ ((IsStartIsland.HasValue) ? IsStartIsland.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ ((GroupNumber.HasValue) ? GroupNumber.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ ((HasFog.HasValue) ? HasFog.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ ((ShouldLoseValueChip.HasValue) ? ShouldLoseValueChip.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ ((ShuffleGroupNumber.HasValue) ? ShuffleGroupNumber.GetHashCode() : 0);
			}
			return hashcode;
		}

		public override string ToString() {
			var __sb = new StringBuilder("Tile(");
			__sb.Append(", Type: ");
			__sb.Append(Type);
			__sb.Append(", IsDistributingResources: ");
			__sb.Append(IsDistributingResources);
			if (__isset.isStartIsland) {
				__sb.Append(", IsStartIsland: ");
				__sb.Append(IsStartIsland);
			}
			if (__isset.groupNumber) {
				__sb.Append(", GroupNumber: ");
				__sb.Append(GroupNumber);
			}
			if (__isset.hasFog) {
				__sb.Append(", HasFog: ");
				__sb.Append(HasFog);
			}
			if (__isset.shouldLoseValueChip) {
				__sb.Append(", ShouldLoseValueChip: ");
				__sb.Append(ShouldLoseValueChip);
			}
			if (__isset.shuffleGroupNumber) {
				__sb.Append(", ShuffleGroupNumber: ");
				__sb.Append(ShuffleGroupNumber);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
