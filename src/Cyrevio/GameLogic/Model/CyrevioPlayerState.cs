using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Model
{
#if !SILVERLIGHT
    [Serializable]
#endif
    public partial class CyrevioPlayerState : TAbstractBase, TBase
    {
        public PlayerInventoryState Inventory;

        /// <summary>
        /// 
        /// <seealso cref="Common.GameLogic.Model.PlayerType"/>
        /// </summary>
        public global::Common.GameLogic.Model.PlayerType PlayerType;

        public int? LastPlayedDevCardInTurn;

        public bool? GainedResourcesLastRound;

        public int? LastMovedShipInTurn;

        public Dictionary<int, double> Sympathy;

        /// <summary>
        /// 
        /// <seealso cref="Common.GameLogic.Model.AIDifficulty"/>
        /// </summary>
        public global::Common.GameLogic.Model.AIDifficulty? AiDifficulty;

        /// <summary>
        /// 
        /// <seealso cref="Common.GameLogic.Model.AIStrategy"/>
        /// </summary>
        public global::Common.GameLogic.Model.AIStrategy? AiStrategy;

        /// <summary>
        /// 
        /// <seealso cref="Common.GameLogic.Model.AIExpansion"/>
        /// </summary>
        public global::Common.GameLogic.Model.AIExpansion? AiExpansion;

        public CyrevioPlayerState()
        {
            

        }

        public CyrevioPlayerState(PlayerInventoryState inventory, global::Common.GameLogic.Model.PlayerType playerType) : this()
        {
            this.Inventory = inventory;
            this.PlayerType = playerType;
        }

        public static CyrevioPlayerState CreateEmpty()
        {
            return new CyrevioPlayerState {
                Inventory = PlayerInventoryState.CreateEmpty()
            };
        }

        public CyrevioPlayerState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public CyrevioPlayerState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_inventory = false;
            bool isset_playerType = false;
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
                    case 3:
                        if (field.Type == TType.Struct) {
                            Inventory = new PlayerInventoryState();
                            Inventory.Read(iprot);
                            isset_inventory = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.I32) {
                            PlayerType = (global::Common.GameLogic.Model.PlayerType)iprot.ReadI32();
                            isset_playerType = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.I32) {
                            LastPlayedDevCardInTurn = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.Bool) {
                            GainedResourcesLastRound = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I32) {
                            LastMovedShipInTurn = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.Map) {
                            {
                                Sympathy = new Dictionary<int, double>();
                                TMap _map38 = iprot.ReadMapBegin();
                                for( int _i39 = 0; _i39 < _map38.Count; ++_i39)
                                {
                                    int _key40;
                                    double _val41;
                                    _key40 = iprot.ReadI32();
                                    _val41 = iprot.ReadDouble();
                                    Sympathy[_key40] = _val41;
                                }
                                iprot.ReadMapEnd();
                            }
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == TType.I32) {
                            AiDifficulty = (global::Common.GameLogic.Model.AIDifficulty?)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.I32) {
                            AiStrategy = (global::Common.GameLogic.Model.AIStrategy?)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.I32) {
                            AiExpansion = (global::Common.GameLogic.Model.AIExpansion?)iprot.ReadI32();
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
            if (!isset_inventory)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_playerType)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("CyrevioPlayerState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "inventory";
            field.Type = TType.Struct;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            Inventory.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "playerType";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)PlayerType);
            oprot.WriteFieldEnd();
            if (LastPlayedDevCardInTurn != null)
            {
                field.Name = "lastPlayedDevCardInTurn";
                field.Type = TType.I32;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)LastPlayedDevCardInTurn);
                oprot.WriteFieldEnd();
            }
            if (GainedResourcesLastRound != null)
            {
                field.Name = "gainedResourcesLastRound";
                field.Type = TType.Bool;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)GainedResourcesLastRound);
                oprot.WriteFieldEnd();
            }
            if (LastMovedShipInTurn != null)
            {
                field.Name = "lastMovedShipInTurn";
                field.Type = TType.I32;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)LastMovedShipInTurn);
                oprot.WriteFieldEnd();
            }
            if (Sympathy != null)
            {
                field.Name = "sympathy";
                field.Type = TType.Map;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                {
                    oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, Sympathy.Count));
                    foreach (int _iter42 in Sympathy.Keys)
                    {
                        oprot.WriteI32(_iter42);
                        oprot.WriteDouble(Sympathy[_iter42]);
                    }
                    oprot.WriteMapEnd();
                }
                oprot.WriteFieldEnd();
            }
            if (AiDifficulty != null)
            {
                field.Name = "aiDifficulty";
                field.Type = TType.I32;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)AiDifficulty);
                oprot.WriteFieldEnd();
            }
            if (AiStrategy != null)
            {
                field.Name = "aiStrategy";
                field.Type = TType.I32;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)AiStrategy);
                oprot.WriteFieldEnd();
            }
            if (AiExpansion != null)
            {
                field.Name = "aiExpansion";
                field.Type = TType.I32;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)AiExpansion);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that) {
            var other = that as CyrevioPlayerState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(this.Inventory, other.Inventory)
                && System.Object.Equals(this.PlayerType, other.PlayerType)
                && System.Object.Equals(this.LastPlayedDevCardInTurn, other.LastPlayedDevCardInTurn)
                && System.Object.Equals(this.GainedResourcesLastRound, other.GainedResourcesLastRound)
                && System.Object.Equals(this.LastMovedShipInTurn, other.LastMovedShipInTurn)
                && TCollections.Equals(Sympathy, other.Sympathy)
                && System.Object.Equals(this.AiDifficulty, other.AiDifficulty)
                && System.Object.Equals(this.AiStrategy, other.AiStrategy)
                && System.Object.Equals(this.AiExpansion, other.AiExpansion);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ Inventory.GetHashCode();
            hashcode = (hashcode * 397) ^ PlayerType.GetHashCode();
                hashcode = (hashcode * 397) ^ (LastPlayedDevCardInTurn == null ? 0 : LastPlayedDevCardInTurn.GetHashCode());
                hashcode = (hashcode * 397) ^ (GainedResourcesLastRound == null ? 0 : GainedResourcesLastRound.GetHashCode());
                hashcode = (hashcode * 397) ^ (LastMovedShipInTurn == null ? 0 : LastMovedShipInTurn.GetHashCode());
                hashcode = (hashcode * 397) ^ (Sympathy == null ? 0 : TCollections.GetHashCode(Sympathy));
                hashcode = (hashcode * 397) ^ (AiDifficulty == null ? 0 : AiDifficulty.GetHashCode());
                hashcode = (hashcode * 397) ^ (AiStrategy == null ? 0 : AiStrategy.GetHashCode());
                hashcode = (hashcode * 397) ^ (AiExpansion == null ? 0 : AiExpansion.GetHashCode());
            return hashcode;
        }

        public override string ToString() {
            StringBuilder __sb = new StringBuilder("CyrevioPlayerState(");
            __sb.Append(", Inventory: ");
            __sb.Append(Inventory);
            __sb.Append(", PlayerType: ");
            __sb.Append(PlayerType);
            if (LastPlayedDevCardInTurn != null)
            {
                __sb.Append(", LastPlayedDevCardInTurn: ");
                __sb.Append(LastPlayedDevCardInTurn);
            }
            if (GainedResourcesLastRound != null)
            {
                __sb.Append(", GainedResourcesLastRound: ");
                __sb.Append(GainedResourcesLastRound);
            }
            if (LastMovedShipInTurn != null)
            {
                __sb.Append(", LastMovedShipInTurn: ");
                __sb.Append(LastMovedShipInTurn);
            }
            if (Sympathy != null)
            {
                __sb.Append(", Sympathy: ");
                __sb.Append(Sympathy);
            }
            if (AiDifficulty != null)
            {
                __sb.Append(", AiDifficulty: ");
                __sb.Append(AiDifficulty);
            }
            if (AiStrategy != null)
            {
                __sb.Append(", AiStrategy: ");
                __sb.Append(AiStrategy);
            }
            if (AiExpansion != null)
            {
                __sb.Append(", AiExpansion: ");
                __sb.Append(AiExpansion);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
