/*
 * Keeps per-match turn bookkeeping: the turn counters and start player used to work out whose turn
 * it is, the holders of the longest-road and largest-army titles, the current dice values and an
 * optional harbor-master holder. The turn helpers take the game state only to read its player
 * count. GetActivePlayerIdOverall uses StartPhaseTurnNumber to choose between the snake-order
 * start phase and the plain rotation that follows it. The harbor master is stored as a backing int
 * plus an __isset flag and exposed as a nullable property. The struct is read and written as
 * Thrift fields 1 to 7, of which 5 and 7 are optional.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class MatchState : TAbstractBase, TBase
    {
        /// <summary>
        /// Backing value for HarborMasterPlayerId; it has meaning only while
        /// __isset.harborMasterPlayerId is true.
        /// </summary>
        private int _harborMasterPlayerId;
        public int TurnNumber;
        public int StartPlayerId;
        public int StartPhaseTurnNumber;
        public int LongestRoadPlayerId;
        /// <summary>
        /// Null until assigned or read. ResourceDiceSum reads only the first two entries.
        /// </summary>
        public List<int> DiceValues;
        public int LargestArmyPlayerId;

        [Serializable]
        public struct Isset
        {
            public bool harborMasterPlayerId;
        }

        /// <summary>
        /// Presence flags for optional fields. Only the harbor master uses one, and it controls
        /// both the nullable getter and whether Write emits field 7.
        /// </summary>
        public Isset __isset;

        /// <summary>
        /// Sets -1 for the turn number and both title holders, and marks the harbor master as
        /// present with -1, so HarborMasterPlayerId reads -1, not null, on a new instance.
        /// DiceValues stays null.
        /// </summary>
        public MatchState()
        {
            this.TurnNumber = -1;
            this.StartPlayerId= 0;
            this.StartPhaseTurnNumber = 0;
            this.LongestRoadPlayerId = -1;
            LargestArmyPlayerId = -1;
            this._harborMasterPlayerId = -1;
            this.__isset.harborMasterPlayerId = true;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the harbor-master default of -1 and
        /// its set flag still apply.
        /// </summary>
        public MatchState(int turnNumber, int startPlayerId, int startPhaseTurnNumber, int longestRoadPlayerId, int largestArmyPlayerId) : this()
        {
            this.TurnNumber = turnNumber;
            this.StartPlayerId = startPlayerId;
            this.StartPhaseTurnNumber = startPhaseTurnNumber;
            this.LongestRoadPlayerId = longestRoadPlayerId;
            this.LargestArmyPlayerId = largestArmyPlayerId;
        }

        /// <summary>
        /// The start phase covers two passes over all players: with 4 players, StartPhaseTurnNumber
        /// 0 through 7 is start phase and 8 is not. A player count of zero makes this false for any
        /// non-negative turn number.
        /// </summary>
        public bool IsStartPhase(CyrevioGameState gameState)
        {
            return StartPhaseTurnNumber < (2 * gameState.Player.Count);
        }

        /// <summary>
        /// Plain rotation offset by the start player: with 4 players, StartPlayerId 1 and
        /// TurnNumber 6, the result is (6+1)%4 = 3. The C# remainder keeps the sign of the sum, so
        /// the default TurnNumber -1 with StartPlayerId 0 yields -1. The player count must be
        /// non-zero.
        /// </summary>
        public int GetActivePlayerId(CyrevioGameState gameState)
        {
            return (TurnNumber + StartPlayerId) % gameState.Player.Count;
        }

        /// <summary>
        /// Returns the currently active PlayerId
        /// !!! Only during Start Phase of the game !!!
        /// (First one goes 0, 1, 2, 3 and then back 3, 2, 1, 0
        /// <seealso cref="MatchState.GetActivePlayerIdOverall"/>
        /// </summary>
        /// <param name="gameState"></param>
        /// <returns>
        /// PlayerId of current Player
        /// </returns>
        public int GetActiveStartPhasePlayerId(CyrevioGameState gameState)
        {
            // First normalize to one round of:
            // e.g. 0, 1, 2, 3 to four rounds and then back 3, 2, 1, 0
            int normalizedStartPhaseTurn = (StartPhaseTurnNumber % gameState.Player.Count);
            // Get which 'round' we are in
            int round = (StartPhaseTurnNumber % ((2 * gameState.Player.Count)));
            // Are we in the 'reverse' part of the round?
            bool isSwapped = round >= (gameState.Player.Count);
            // If in swapped round, mirror turn number back to 0, 1, 2, 3 (instead of 3, 2, 1, 0)
            int orderedStartPhaseTurn = isSwapped ? (gameState.Player.Count - 1 - normalizedStartPhaseTurn) : normalizedStartPhaseTurn;
            // Calculate effective PlayerId .. its normal, because 0, 1, 2, 3, 3, 2, 1, 0
            int activePlayerId = (orderedStartPhaseTurn + this.StartPlayerId) % gameState.Player.Count;
            // Trace with 4 players, StartPlayerId 1 and StartPhaseTurnNumber 5: normalized 1,
            // round 5, swapped, ordered 4-1-1 = 2, player (2+1)%4 = 3. Turns 0 to 7 give players
            // 1, 2, 3, 0, 0, 3, 2, 1, so the last player of the first pass also opens the second.
            return activePlayerId;
        }

        /// <summary>
        /// Returns currently active PlayerId
        /// <seealso cref="MatchState.GetActiveStartPhasePlayerId"/>
        /// </summary>
        /// <param name="gameState"></param>
        /// <returns>
        /// PlayerId of current player
        /// </returns>
        public int GetActivePlayerIdOverall(CyrevioGameState gameState)
        {
            // Switches on IsStartPhase, so callers get the right player without checking the phase
            // themselves.
            if (IsStartPhase(gameState))
                return GetActiveStartPhasePlayerId(gameState);
            else
                return GetActivePlayerId(gameState);
        }

        public int ResourceDiceSum
        {
            get
            {
                // An absent or empty list reads as 0. Otherwise at least two values are needed,
                // since index 1 is read without a check, and any further values are ignored.
                // Example: [3, 5] gives 8.
                if (DiceValues == null || DiceValues.Count == 0)
                {
                    return 0;
                }
                else
                {
                    return DiceValues[0] + DiceValues[1];
                }
            }
        }

        /// <summary>
        /// Reads as null only after null is assigned. Assigning null clears the flag but keeps the
        /// old backing value, which reappears if the public flag is set to true again directly.
        /// </summary>
        public int? HarborMasterPlayerId
        {
            get
            {
                return __isset.harborMasterPlayerId ? _harborMasterPlayerId : (int?)null;
            }
            set
            {
                __isset.harborMasterPlayerId = value.HasValue;
                if (value.HasValue)
                    _harborMasterPlayerId = value.Value;
            }
        }

        public static MatchState CreateEmpty()
        {
            MatchState ms = new MatchState();
            return ms;
        }

        public MatchState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public MatchState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fields 1, 2, 3, 4 and 6 are required, and a missing one throws INVALID_DATA. DiceValues
        /// (field 5) is replaced by a fresh list filled from the list header's count, but only when
        /// the field is present. The harbor master (field 7) goes through the property setter,
        /// which sets the flag. When field 7 is absent, the flag and value keep what the instance
        /// already had: -1 and set, after the parameterless constructor.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isset_turnNumber = false;
            bool isset_startPlayerId = false;
            bool isset_startPhaseTurnNumber = false;
            bool isset_longestRoadPlayerId = false;
            bool isset_largestArmyPlayerId = false;
            TField field;
            iprot.ReadStructBegin();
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
                            TurnNumber = iprot.ReadI32();
                            isset_turnNumber = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32)
                        {
                            StartPlayerId = iprot.ReadI32();
                            isset_startPlayerId = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32)
                        {
                            StartPhaseTurnNumber = iprot.ReadI32();
                            isset_startPhaseTurnNumber = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.I32)
                        {
                            LongestRoadPlayerId = iprot.ReadI32();
                            isset_longestRoadPlayerId = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.List)
                        {
                            {
                                DiceValues = new List<int>();
                                TList _list1 = iprot.ReadListBegin();
                                for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
                                {
                                    int _elem3;
                                    _elem3 = iprot.ReadI32();
                                    DiceValues.Add(_elem3);
                                }
                                iprot.ReadListEnd();
                            }
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.I32)
                        {
                            LargestArmyPlayerId = iprot.ReadI32();
                            isset_largestArmyPlayerId = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I32)
                        {
                            HarborMasterPlayerId = iprot.ReadI32();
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
            if (!isset_turnNumber)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_startPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_startPhaseTurnNumber)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_longestRoadPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_largestArmyPlayerId)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Writes fields in ID order. Field 5 is written only when DiceValues is non-null, and
        /// field 7 only when the harbor flag is set. In that case .Value cannot be null, because
        /// the flag was just checked.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("MatchState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "turnNumber";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(TurnNumber);
            oprot.WriteFieldEnd();
            field.Name = "startPlayerId";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(StartPlayerId);
            oprot.WriteFieldEnd();
            field.Name = "startPhaseTurnNumber";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(StartPhaseTurnNumber);
            oprot.WriteFieldEnd();
            field.Name = "longestRoadPlayerId";
            field.Type = TType.I32;
            field.ID = 4;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(LongestRoadPlayerId);
            oprot.WriteFieldEnd();
            if (DiceValues != null)
            {
                field.Name = "diceValues";
                field.Type = TType.List;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                {
                    oprot.WriteListBegin(new TList(TType.I32, DiceValues.Count));
                    foreach (int _iter4 in DiceValues)
                    {
                        oprot.WriteI32(_iter4);
                    }
                    oprot.WriteListEnd();
                }
                oprot.WriteFieldEnd();
            }
            field.Name = "largestArmyPlayerId";
            field.Type = TType.I32;
            field.ID = 6;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(LargestArmyPlayerId);
            oprot.WriteFieldEnd();
            if (__isset.harborMasterPlayerId)
            {
                field.Name = "harborMasterPlayerId";
                field.Type = TType.I32;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(HarborMasterPlayerId.Value);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as MatchState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The harbor master counts only when both flags agree; when both are unset the backing
            // values are ignored, so stale values do not affect equality.
            return System.Object.Equals(TurnNumber, other.TurnNumber)
                && System.Object.Equals(StartPlayerId, other.StartPlayerId)
                && System.Object.Equals(StartPhaseTurnNumber, other.StartPhaseTurnNumber)
                && System.Object.Equals(LongestRoadPlayerId, other.LongestRoadPlayerId)
                && TCollections.Equals(DiceValues, other.DiceValues)
                && System.Object.Equals(LargestArmyPlayerId, other.LargestArmyPlayerId)
                && ((__isset.harborMasterPlayerId == other.__isset.harborMasterPlayerId) && ((!__isset.harborMasterPlayerId) || (System.Object.Equals(HarborMasterPlayerId, other.HarborMasterPlayerId))));
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                hashcode = (hashcode * 397) ^ TurnNumber.GetHashCode();
                hashcode = (hashcode * 397) ^ StartPlayerId.GetHashCode();
                hashcode = (hashcode * 397) ^ StartPhaseTurnNumber.GetHashCode();
                hashcode = (hashcode * 397) ^ LongestRoadPlayerId.GetHashCode();
                hashcode = (hashcode * 397) ^ (DiceValues == null ? 0 : TCollections.GetHashCode(DiceValues));
                hashcode = (hashcode * 397) ^ LargestArmyPlayerId.GetHashCode();
                // An unset harbor master contributes 0, matching Equals, which ignores its value
                // in that case.
                hashcode = (hashcode * 397) ^ (!HarborMasterPlayerId.HasValue ? 0 : HarborMasterPlayerId.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("MatchState(");
            __sb.Append(", TurnNumber: ");
            __sb.Append(TurnNumber);
            __sb.Append(", StartPlayerId: ");
            __sb.Append(StartPlayerId);
            __sb.Append(", StartPhaseTurnNumber: ");
            __sb.Append(StartPhaseTurnNumber);
            __sb.Append(", LongestRoadPlayerId: ");
            __sb.Append(LongestRoadPlayerId);
            if (DiceValues != null)
            {
                __sb.Append(", DiceValues: ");
                __sb.Append(DiceValues);
            }
            __sb.Append(", LargestArmyPlayerId: ");
            __sb.Append(LargestArmyPlayerId);
            if (__isset.harborMasterPlayerId)
            {
                __sb.Append(", HarborMasterPlayerId: ");
                __sb.Append(HarborMasterPlayerId);
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
