using System;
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
    public partial class CyrevioStaticState : TAbstractBase, TBase
    {
        public CyrevioBuildCosts BuildCosts;

        public PlayerInventoryState InitialPlayerInventory;

        /// <summary>
        /// 
        /// <seealso cref="Cyrevio.GameLogic.Model.CyrevioGameRuleId"/>
        /// </summary>
        public Cyrevio.GameLogic.Model.CyrevioGameRuleId RuleId;

        /// <summary>
        /// The amount of points needed to win the game
        /// </summary>
        public int VictoryPoints;

        /// <summary>
        /// Indicates whether the barbarian has arrived already
        /// </summary>
        public bool? BarbarianArrivedOnced;

        /// <summary>
        /// The amount of player playing this game
        /// </summary>
        public int PlayerCount;

        /// <summary>
        /// Indicates whether the stack of dices is active
        /// </summary>
        public bool? DiceStackActive;

        /// <summary>
        /// Indicates whether the friendly robber is active
        /// </summary>
        public bool? FriendlyRobberActive;
        public bool? RoundTimerActive;
        public int? RoundTime;
        public string ScenarioTextKey;

        /// <summary>
        /// Indicates whether the map should be shuffled
        /// </summary>
        public bool? UseShuffleMap;

        public CyrevioStaticState()
        {
            

        }

        public CyrevioStaticState(CyrevioBuildCosts buildCosts, PlayerInventoryState initialPlayerInventory, Cyrevio.GameLogic.Model.CyrevioGameRuleId ruleId, int victoryPoints, int playerCount) : this()
        {
            this.BuildCosts = buildCosts;
            this.InitialPlayerInventory = initialPlayerInventory;
            this.RuleId = ruleId;
            this.VictoryPoints = victoryPoints;
            this.PlayerCount = playerCount;
        }

        public static CyrevioStaticState CreateEmpty()
        {
            return new CyrevioStaticState {
                BuildCosts = CyrevioBuildCosts.CreateEmpty(),
                InitialPlayerInventory = PlayerInventoryState.CreateEmpty()
            };
        }

        public CyrevioStaticState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public CyrevioStaticState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_buildCosts = false;
            bool isset_initialPlayerInventory = false;
            bool isset_ruleId = false;
            bool isset_victoryPoints = false;
            bool isset_playerCount = false;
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
                            BuildCosts = new CyrevioBuildCosts();
                            BuildCosts.Read(iprot);
                            isset_buildCosts = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct) {
                            InitialPlayerInventory = new PlayerInventoryState();
                            InitialPlayerInventory.Read(iprot);
                            isset_initialPlayerInventory = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            RuleId = (Cyrevio.GameLogic.Model.CyrevioGameRuleId)iprot.ReadI32();
                            isset_ruleId = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.I32) {
                            VictoryPoints = iprot.ReadI32();
                            isset_victoryPoints = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Bool) {
                            BarbarianArrivedOnced = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.I32) {
                            PlayerCount = iprot.ReadI32();
                            isset_playerCount = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.Bool) {
                            DiceStackActive = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.Bool) {
                            FriendlyRobberActive = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 9:
                        if (field.Type == TType.Bool) {
                            RoundTimerActive = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.I32) {
                            RoundTime = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.String) {
                            ScenarioTextKey = iprot.ReadString();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == TType.Bool) {
                            UseShuffleMap = iprot.ReadBool();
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
            if (!isset_buildCosts)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_initialPlayerInventory)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_ruleId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_victoryPoints)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_playerCount)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("CyrevioStaticState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "buildCosts";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            BuildCosts.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "initialPlayerInventory";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            InitialPlayerInventory.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "ruleId";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)RuleId);
            oprot.WriteFieldEnd();
            field.Name = "victoryPoints";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(VictoryPoints);
            oprot.WriteFieldEnd();
            if (BarbarianArrivedOnced != null)
            {
                field.Name = "barbarianArrivedOnced";
                field.Type = TType.Bool;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)BarbarianArrivedOnced);
                oprot.WriteFieldEnd();
            }
            field.Name = "playerCount";
            field.Type = TType.I32;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(PlayerCount);
            oprot.WriteFieldEnd();
            if (DiceStackActive != null)
            {
                field.Name = "diceStackActive";
                field.Type = TType.Bool;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)DiceStackActive);
                oprot.WriteFieldEnd();
            }
            if (FriendlyRobberActive != null)
            {
                field.Name = "friendlyRobberActive";
                field.Type = TType.Bool;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)FriendlyRobberActive);
                oprot.WriteFieldEnd();
            }
            if (RoundTimerActive != null)
            {
                field.Name = "roundTimerActive";
                field.Type = TType.Bool;
                field.ID = 9;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)RoundTimerActive);
                oprot.WriteFieldEnd();
            }
            if (RoundTime != null)
            {
                field.Name = "roundTime";
                field.Type = TType.I32;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)RoundTime);
                oprot.WriteFieldEnd();
            }
            if (ScenarioTextKey != null)
            {
                field.Name = "scenarioTextKey";
                field.Type = TType.String;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(ScenarioTextKey);
                oprot.WriteFieldEnd();
            }
            if (UseShuffleMap != null)
            {
                field.Name = "useShuffleMap";
                field.Type = TType.Bool;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool((bool)UseShuffleMap);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that) {
            var other = that as CyrevioStaticState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(this.BuildCosts, other.BuildCosts)
                && System.Object.Equals(this.InitialPlayerInventory, other.InitialPlayerInventory)
                && System.Object.Equals(this.RuleId, other.RuleId)
                && System.Object.Equals(this.VictoryPoints, other.VictoryPoints)
                && System.Object.Equals(this.BarbarianArrivedOnced, other.BarbarianArrivedOnced)
                && System.Object.Equals(this.PlayerCount, other.PlayerCount)
                && System.Object.Equals(this.DiceStackActive, other.DiceStackActive)
                && System.Object.Equals(this.FriendlyRobberActive, other.FriendlyRobberActive)
                && System.Object.Equals(this.RoundTimerActive, other.RoundTimerActive)
                && System.Object.Equals(this.RoundTime, other.RoundTime)
                && System.Object.Equals(this.ScenarioTextKey, other.ScenarioTextKey)
                && System.Object.Equals(this.UseShuffleMap, other.UseShuffleMap);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ BuildCosts.GetHashCode();
            hashcode = (hashcode * 397) ^ InitialPlayerInventory.GetHashCode();
            hashcode = (hashcode * 397) ^ RuleId.GetHashCode();
            hashcode = (hashcode * 397) ^ VictoryPoints.GetHashCode();
                hashcode = (hashcode * 397) ^ (BarbarianArrivedOnced == null ? 0 : BarbarianArrivedOnced.GetHashCode());
            hashcode = (hashcode * 397) ^ PlayerCount.GetHashCode();
                hashcode = (hashcode * 397) ^ (DiceStackActive == null ? 0 : DiceStackActive.GetHashCode());
                hashcode = (hashcode * 397) ^ (FriendlyRobberActive == null ? 0 : FriendlyRobberActive.GetHashCode());
                hashcode = (hashcode * 397) ^ (RoundTimerActive == null ? 0 : RoundTimerActive.GetHashCode());
                hashcode = (hashcode * 397) ^ (RoundTime == null ? 0 : RoundTime.GetHashCode());
                hashcode = (hashcode * 397) ^ (ScenarioTextKey == null ? 0 : ScenarioTextKey.GetHashCode());
                hashcode = (hashcode * 397) ^ (UseShuffleMap == null ? 0 : UseShuffleMap.GetHashCode());
            return hashcode;
        }

        public override string ToString() {
            StringBuilder __sb = new StringBuilder("CyrevioStaticState(");
            __sb.Append(", BuildCosts: ");
            __sb.Append(BuildCosts== null ? "<null>" : BuildCosts.ToString());
            __sb.Append(", InitialPlayerInventory: ");
            __sb.Append(InitialPlayerInventory== null ? "<null>" : InitialPlayerInventory.ToString());
            __sb.Append(", RuleId: ");
            __sb.Append(RuleId);
            __sb.Append(", VictoryPoints: ");
            __sb.Append(VictoryPoints);
            if (BarbarianArrivedOnced != null)
            {
                __sb.Append(", BarbarianArrivedOnced: ");
                __sb.Append(BarbarianArrivedOnced);
            }
            __sb.Append(", PlayerCount: ");
            __sb.Append(PlayerCount);
            if (DiceStackActive != null)
            {
                __sb.Append(", DiceStackActive: ");
                __sb.Append(DiceStackActive);
            }
            if (FriendlyRobberActive != null)
            {
                __sb.Append(", FriendlyRobberActive: ");
                __sb.Append(FriendlyRobberActive);
            }
            if (RoundTimerActive != null)
            {
                __sb.Append(", RoundTimerActive: ");
                __sb.Append(RoundTimerActive);
            }
            if (RoundTime != null)
            {
                __sb.Append(", RoundTime: ");
                __sb.Append(RoundTime);
            }
            if (ScenarioTextKey != null)
            {
                __sb.Append(", ScenarioTextKey: ");
                __sb.Append(ScenarioTextKey);
            }
            if (UseShuffleMap != null)
            {
                __sb.Append(", UseShuffleMap: ");
                __sb.Append(UseShuffleMap);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
