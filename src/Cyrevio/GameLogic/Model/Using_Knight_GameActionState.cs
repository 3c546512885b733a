/*
 * Describes one knight-use step as a Thrift struct. It holds a required selected knight position
 * (field 1) and a required list of candidate knight positions (field 2). Optional members are a
 * strength value, a map from each knight to its reachable positions, a free-action flag and a
 * replaced piece. Read decodes nested lists and a map of lists, and requires only fields 1 and 2.
 * Write emits the required fields every time and each optional one only when non-null. Equals and
 * GetHashCode compare the collections through TCollections and treat null optionals as absent.
 */
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
    [System.Serializable]
    public class Using_Knight_GameActionState : TAbstractBase, TBase
    {
        /// <summary>
        /// Required struct at field ID 1; used without null checks in Write and GetHashCode.
        /// </summary>
        public HexGridPosition SelectedKnight;

        /// <summary>
        /// Required list at field ID 2. It may be empty, but Write reads its Count unconditionally,
        /// so it must not be null.
        /// </summary>
        public List<HexGridPosition> PossibleKnights;

        /// <summary>
        /// Optional enum at field ID 3, sent as I32; null means the field is omitted.
        /// </summary>
        public GamePieceType? KnightStrenght;

        /// <summary>
        /// Optional map at field ID 4, from a knight's position to the positions it may move to.
        /// Key lookups rely on HexGridPosition's Equals and GetHashCode.
        /// </summary>
        public Dictionary<HexGridPosition, List<HexGridPosition>> PossibleMovePositionsPerKnight;

        /// <summary>
        /// Optional boolean at field ID 5; null is distinct from false and is not written.
        /// </summary>
        public bool? IsFreeAction;

        /// <summary>
        /// Optional struct at field ID 6; omitted on write when null.
        /// </summary>
        public PositionedGamePiece ReplacedKnight;

        public Using_Knight_GameActionState()
        {
        }

        /// <summary>
        /// Sets only the two required members; every optional one stays null.
        /// </summary>
        public Using_Knight_GameActionState(HexGridPosition selectedKnight, List<HexGridPosition> possibleKnights) : this()
        {
            this.SelectedKnight = selectedKnight;
            this.PossibleKnights = possibleKnights;
        }

        /// <summary>
        /// The required list starts empty rather than null, so Write can take its Count; the
        /// optional members stay null.
        /// </summary>
        public static Using_Knight_GameActionState CreateEmpty()
        {
            return new Using_Knight_GameActionState()
            {
                SelectedKnight = HexGridPosition.CreateEmpty(),
                PossibleKnights = new System.Collections.Generic.List<HexGridPosition>()
            };
        }

        public Using_Knight_GameActionState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public Using_Knight_GameActionState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_selectedKnight = false;
            bool isset_possibleKnights = false;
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
                            SelectedKnight = new HexGridPosition();
                            SelectedKnight.Read(iprot);
                            isset_selectedKnight = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        // Only the Count from the list header is used; each element is read as a
                        // HexGridPosition struct.
                        if (field.Type == TType.List) {
                            {
                                // A fresh list replaces any earlier one, so if field 2 appears
                                // twice only the last occurrence remains.
                                PossibleKnights = new System.Collections.Generic.List<HexGridPosition>();
                                TList _list23 = iprot.ReadListBegin();
                                for( int _i24 = 0; _i24 < _list23.Count; ++_i24)
                                {
                                    HexGridPosition _elem25 = new HexGridPosition();
                                    _elem25.Read(iprot);
                                    PossibleKnights.Add(_elem25);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_possibleKnights = true;
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32) {
                            // The cast accepts any integer, even one with no named GamePieceType
                            // member.
                            KnightStrenght = (GamePieceType)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        // Entries are decoded as a key struct and then its value list. For count 2
                        // with key A, list [B, C], then key D, list [], the map holds A to [B, C]
                        // and D to an empty list.
                        if (field.Type == TType.Map) {
                            {
                                PossibleMovePositionsPerKnight = new Dictionary<HexGridPosition, List<HexGridPosition>>();
                                TMap _map26 = iprot.ReadMapBegin();
                                for( int _i27 = 0; _i27 < _map26.Count; ++_i27)
                                {
                                    HexGridPosition _key28;
                                    _key28 = new HexGridPosition();
                                    _key28.Read(iprot);
                                    List<HexGridPosition> _val29;
                                    {
                                        _val29 = new System.Collections.Generic.List<HexGridPosition>();
                                        TList _list30 = iprot.ReadListBegin();
                                        for( int _i31 = 0; _i31 < _list30.Count; ++_i31)
                                        {
                                            HexGridPosition _elem32 = new HexGridPosition();
                                            _elem32.Read(iprot);
                                            _val29.Add(_elem32);
                                        }
                                        iprot.ReadListEnd();
                                    }
                                    // Assigning through the indexer means a repeated key replaces
                                    // the earlier list instead of throwing, as Add would.
                                    PossibleMovePositionsPerKnight[_key28] = _val29;
                                }
                                iprot.ReadMapEnd();
                            }
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Bool) {
                            IsFreeAction = iprot.ReadBool();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.Struct) {
                            ReplacedKnight = new PositionedGamePiece();
                            ReplacedKnight.Read(iprot);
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
            // Only the two required fields are checked. Optional members absent from the stream
            // keep whatever values this object already held.
            if (!isset_selectedKnight)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_possibleKnights)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("Using_Knight_GameActionState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "selectedKnight";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            SelectedKnight.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "possibleKnights";
            field.Type = TType.List;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            {
                // The element count is written before the elements, so the reader knows how many
                // structs to read.
                oprot.WriteListBegin(new TList(TType.Struct, PossibleKnights.Count));
                foreach (HexGridPosition _iter33 in PossibleKnights)
                {
                    _iter33.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            if (KnightStrenght != null) {
                field.Name = "knightStrenght";
                field.Type = TType.I32;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)KnightStrenght);
                oprot.WriteFieldEnd();
            }
            // A null map leaves field 4 out entirely. An empty map is written with count 0, and
            // Read turns that back into an empty dictionary, not null.
            if (PossibleMovePositionsPerKnight != null) {
                field.Name = "possibleMovePositionsPerKnight";
                field.Type = TType.Map;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                {
                    oprot.WriteMapBegin(new TMap(TType.Struct, TType.List, PossibleMovePositionsPerKnight.Count));
                    // Entries follow the dictionary's key enumeration order. Each key is followed
                    // at once by its list, which is the key-then-value order Read expects.
                    foreach (HexGridPosition _iter34 in PossibleMovePositionsPerKnight.Keys)
                    {
                        _iter34.Write(oprot);
                        {
                            oprot.WriteListBegin(new TList(TType.Struct, PossibleMovePositionsPerKnight[_iter34].Count));
                            foreach (HexGridPosition _iter35 in PossibleMovePositionsPerKnight[_iter34])
                            {
                                _iter35.Write(oprot);
                            }
                            oprot.WriteListEnd();
                        }
                    }
                    oprot.WriteMapEnd();
                }
                oprot.WriteFieldEnd();
            }
            if (IsFreeAction != null) {
                field.Name = "isFreeAction";
                field.Type = TType.Bool;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                // The null check above guarantees the cast has a value.
                oprot.WriteBool((bool)IsFreeAction);
                oprot.WriteFieldEnd();
            }
            if (ReplacedKnight != null) {
                field.Name = "ReplacedKnight";
                field.Type = TType.Struct;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                ReplacedKnight.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as Using_Knight_GameActionState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Collections are compared by content through TCollections.Equals. The other members
            // go through Object.Equals, which treats two nulls as equal.
            return System.Object.Equals(SelectedKnight, other.SelectedKnight)
                && TCollections.Equals(PossibleKnights, other.PossibleKnights)
                && System.Object.Equals(KnightStrenght, other.KnightStrenght)
                && TCollections.Equals(PossibleMovePositionsPerKnight, other.PossibleMovePositionsPerKnight)
                && System.Object.Equals(IsFreeAction, other.IsFreeAction)
                && System.Object.Equals(ReplacedKnight, other.ReplacedKnight)
;
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // Each null optional member adds 0 at its step, so two instances that differ only
                // in which optionals are null can still share a hash.
                hashcode = (hashcode * 397) ^ SelectedKnight.GetHashCode();
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(PossibleKnights);
                hashcode = (hashcode * 397) ^ (KnightStrenght == null ? 0 : KnightStrenght.GetHashCode());
                hashcode = (hashcode * 397) ^ (PossibleMovePositionsPerKnight == null ? 0 : TCollections.GetHashCode(PossibleMovePositionsPerKnight));
                hashcode = (hashcode * 397) ^ (IsFreeAction == null ? 0 : IsFreeAction.GetHashCode());
                hashcode = (hashcode * 397) ^ (ReplacedKnight == null ? 0 : ReplacedKnight.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            var __sb = new System.Text.StringBuilder("Using_Knight_GameActionState(");
            __sb.Append(", SelectedKnight: ");
            __sb.Append(SelectedKnight== null ? "<null>" : SelectedKnight.ToString());
            __sb.Append(", PossibleKnights: ");
            __sb.Append(PossibleKnights);
            // Optional members appear in the text only when set, so their absence in the output
            // means null.
            if (KnightStrenght != null) {
                __sb.Append(", KnightStrenght: ");
                __sb.Append(KnightStrenght);
            }
            if (PossibleMovePositionsPerKnight != null) {
                __sb.Append(", PossibleMovePositionsPerKnight: ");
                __sb.Append(PossibleMovePositionsPerKnight);
            }
            if (IsFreeAction != null) {
                __sb.Append(", IsFreeAction: ");
                __sb.Append(IsFreeAction);
            }
            if (ReplacedKnight != null) {
                __sb.Append(", ReplacedKnight: ");
                __sb.Append(ReplacedKnight== null ? "<null>" : ReplacedKnight.ToString());
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
