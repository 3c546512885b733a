/*
 * Describes one game action that may belong to either Cyrevio or Rivals. It holds a CommonActionId
 * naming the action, an optional player id, per-game detail in one of two nested state structs,
 * and a UniqueId that alone decides identity. Factory methods build an empty action or a per-game
 * action, and GenerateActionsFromStringList rebuilds actions from serialized strings through the
 * shared Serializer. Read and Write carry the struct over Thrift, where fields 1 and 3 are
 * required and the others are optional. Equals and GetHashCode both look only at UniqueId.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

using Cyrevio.GameLogic.Model;
using Rivals.GameLogic.Model;

namespace Common.GameLogic.Model
{
    [Serializable]
    public class CommonGameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required on the wire: Write dereferences it without a null check, and Read throws if
        /// field 1 is absent.
        /// </summary>
        public CommonActionId CommonActionId;
        public int? PlayerId;
        public CyrevioGameActionState CyrevioGameActionState;
        public RivalsGameActionState RivalsGameActionState;
        /// <summary>
        /// This is the sole basis of Equals and GetHashCode. The factories leave it at 0, so until
        /// it is assigned, every action they build compares equal to the others.
        /// </summary>
        public int UniqueId;

        public CommonGameActionState()
        {
        }

        public CommonGameActionState(CommonActionId commonActionId) : this()
        {
            CommonActionId = commonActionId;
        }

        /// <summary>
        /// Starts from CreateEmpty, then replaces the empty CommonActionId with a Cyrevio one and
        /// attaches a fresh Cyrevio state built from the same id. RivalsGameActionState and
        /// PlayerId stay null.
        /// </summary>
        public static CommonGameActionState CreateCyrevioAction(CyrevioGameActionId actionId)
        {
            CommonGameActionState action = CommonGameActionState.CreateEmpty();
            action.CommonActionId = CommonActionId.AsCyrevioId(actionId);
            action.CyrevioGameActionState = new CyrevioGameActionState(actionId);

            return action;
        }

        public static CommonGameActionState CreateRivalsAction(RivalsGameActionId actionId)
        {
            CommonGameActionState action = CommonGameActionState.CreateEmpty();
            action.CommonActionId = CommonActionId.AsRivalsId(actionId);
            action.RivalsGameActionState = new RivalsGameActionState(actionId);
            
            return action;
        }

        /// <summary>
        /// A null list yields an empty list rather than null. Otherwise the output matches the
        /// input one-to-one, in the same order.
        /// </summary>
        public static List<CommonGameActionState> GenerateActionsFromStringList(List<string> gameActionsStringList)
        {
            List<CommonGameActionState> gameActions = new List<CommonGameActionState>();
            // Switches the shared Serializer format to binary before decoding and does not restore
            // it, so later Serializer calls elsewhere run with this format.
            Serializer.CurrentFormat = Serializer.Format.binary;
            if (gameActionsStringList != null)
            {
                foreach (string serializedState in gameActionsStringList)
                {
                    CommonGameActionState gameAction = Serializer.LoadAsText<CommonGameActionState>(serializedState);

                    gameActions.Add(gameAction);
                }
            }

            return gameActions;
        }


        /// <summary>
        /// Joins the Cyrevio action id of each action with ", ", adding no separator after the last
        /// one; an empty list gives an empty string. Because it reads CyrevioActionId.Value, it
        /// relies on every action carrying a Cyrevio id.
        /// </summary>
        public static string CyrevioActionsToString(List<CommonGameActionState> actions)
        {
            string res = string.Empty;
            for (int i = 0; i < actions.Count; i++) {
                CommonGameActionState action = actions[i];
                res += action.CommonActionId.CyrevioActionId.Value.ToString();
                if (i < actions.Count - 1) {
                    res += ", ";
                }
            }

            return res;
        }

        public static CommonGameActionState CreateEmpty()
        {
            CommonGameActionState gameActionState = new CommonGameActionState();
            // CommonActionId is filled even in the empty state, so Write, which writes field 1
            // unconditionally, can serialize it.
            gameActionState.CommonActionId = CommonActionId.CreateEmpty();
            return gameActionState;
        }

        public CommonGameActionState Copy()
        {
            return Serializer.Clone(this);
        }

        /// <summary>
        /// Works like Copy, but passes memoryConsumption by reference to Serializer.Clone, which
        /// may update it.
        /// </summary>
        public CommonGameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// The two flags track required fields 1 and 3. They are checked only after ReadStructEnd,
        /// so the whole struct is consumed before a missing field raises TProtocolException with
        /// INVALID_DATA. Fields absent from the input keep whatever the instance held before.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            Boolean isCommonActionIdSet = false;
            Boolean isUniqueIdSet = false;
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                { 
                    break;
                }
                // Cases are matched by ID in any order. A field with an unexpected type, or any
                // unknown ID such as 4, is skipped.
                switch (field.ID) {
                    case 1:
                        if (field.Type == TType.Struct)
                        {
                            // A new CommonActionId is created before its own Read, so nested data
                            // never merges into an earlier instance.
                            CommonActionId = new CommonActionId();
                            CommonActionId.Read(iprot);
                            isCommonActionIdSet = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32)
                        {
                            PlayerId = iprot.ReadI32();
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.Struct) {
                          CyrevioGameActionState = new CyrevioGameActionState();
                          CyrevioGameActionState.Read(iprot);
                        } else { 
                          TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.Struct)
                        {
                            RivalsGameActionState = new RivalsGameActionState();
                            RivalsGameActionState.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32)
                        {
                            UniqueId = iprot.ReadI32();
                            isUniqueIdSet = true;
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
            if (!isCommonActionIdSet) {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isUniqueIdSet) {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Fields are written in ID order 1, 2, 3, 10, 11. Fields 1 and 3 are always written and
        /// the rest only when set, which matches what Read requires.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("CommonGameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "commonActionId";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            CommonActionId.Write(oprot);
            oprot.WriteFieldEnd();
            if (PlayerId != null && PlayerId.HasValue) {
                field.Name = "playerId";
                field.Type = TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                // The nullable is cast to int here; the HasValue check above guarantees the cast
                // succeeds.
                oprot.WriteI32((int)PlayerId);
                oprot.WriteFieldEnd();
            }
            field.Name = "UniqueId";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(UniqueId);
            oprot.WriteFieldEnd();
            // Both per-game states can be written together; nothing here requires exactly one of
            // them.
            if (CyrevioGameActionState != null) {
                field.Name = "cyrevioGameActionState";
                field.Type = TType.Struct;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                CyrevioGameActionState.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (RivalsGameActionState != null)
            {
                field.Name = "rivalsGameActionState";
                field.Type = TType.Struct;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                RivalsGameActionState.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Two actions are equal exactly when their UniqueId values match. CommonActionId, PlayerId
        /// and the per-game states are ignored, so two different actions with the same UniqueId
        /// count as equal.
        /// </summary>
        public override bool Equals(object that)
        {
            CommonGameActionState other = that as CommonGameActionState;
            if (other == null)
            { 
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return (UniqueId ==  other.UniqueId) ? true : false;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Starting from 0, this step reduces to UniqueId.GetHashCode(), which keeps the
                // hash consistent with Equals: actions with equal UniqueId hash alike.
                hashcode = (hashcode * 397) ^ UniqueId.GetHashCode();
            }
            return hashcode;
        }

        /// <summary>
        /// A null CommonActionId prints as "&lt;null&gt;", optional fields appear only when set,
        /// and UniqueId is always printed last.
        /// </summary>
        public override string ToString() {
            StringBuilder __sb = new StringBuilder("CommonGameActionState(");
            __sb.Append(", CommonActionId: ");
            __sb.Append(this.CommonActionId == null ? "<null>" : this.CommonActionId.ToString());
            if (PlayerId != null && PlayerId.HasValue) {
                __sb.Append(", PlayerId: ");
                __sb.Append(PlayerId);
            }
            if (CyrevioGameActionState != null) {
                __sb.Append(", CyrevioGameActionState: ");
                __sb.Append(this.CyrevioGameActionState == null ? "<null>" : this.CyrevioGameActionState.ToString());
            }
            if (RivalsGameActionState != null) {
                __sb.Append(", RivalsGameActionState: ");
                __sb.Append(this.RivalsGameActionState == null ? "<null>" : this.RivalsGameActionState.ToString());
            }
            __sb.Append(", UniqueId: ");
            __sb.Append(UniqueId);
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
