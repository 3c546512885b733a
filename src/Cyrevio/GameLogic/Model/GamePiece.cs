/*
 * Holds one board piece as a Thrift struct with three required header values (kind, whether a
 * player owns it, and which player) plus optional sub-records and nullable numbers, each under its
 * own field ID. Read walks the incoming fields in any order, fills the ones it recognises and
 * skips the rest, then requires that the three header fields arrived. Write emits the header
 * fields first and adds each optional member only when it is non-null or has a value, so a
 * default-built piece serialises to just three fields. Equals, GetHashCode and ToString cover the
 * same fourteen fields, and Copy and CopyMeasured duplicate the piece through Serializer.Clone.
 */
using System;
using System.Text;

using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class GamePiece : TAbstractBase, TBase
    {
        /// <summary>
        /// Written on the wire as field 1, an I32; Read casts whatever integer arrives straight to
        /// the enum and does not check that it names a defined member.
        /// </summary>
        public GamePieceType Type;
        public bool IsPlayerOwned;
        /// <summary>
        /// Field 3; the parameterless constructor sets it to -1 rather than the int default 0. The
        /// header values are not checked against one another, so IsPlayerOwned false with a
        /// non-negative owner index is accepted.
        /// </summary>
        public int OwnedByPlayer;
        /// <summary>
        /// The As* members and the three nullable numbers are all optional. Null or no value means
        /// Write leaves the field out, ToString skips it and it adds 0 to the hash. Nothing here
        /// ties which of them are set to Type, so any combination, including none, round-trips.
        /// </summary>
        public Tile AsTile;
        public ValueChip AsValueChip;
        public BuildAble AsBuildAble;
        public Harbor AsHarbor;
        /// <summary>
        /// Nullable, so an absent field 14 stays distinct from an explicit false; the two round
        /// numbers likewise keep "not sent" apart from 0.
        /// </summary>
        public bool? IsActive;
        public int? ActivateRoundNumber;
        public Barbar AsBarbar;
        public Merchant AsMerchant;
        public int? UpgradedRoundNumber;
        public Treasure AsTreasure;
        public Robber AsRobber;

        /// <summary>
        /// Gives the three required header fields explicit defaults so even an empty piece has
        /// values for Write, which always emits them; all optional members start null.
        /// </summary>
        public GamePiece()
        {
            Type = GamePieceType.Undefined;
            IsPlayerOwned = false;
            OwnedByPlayer = -1;
        }

        /// <summary>
        /// Chains to the parameterless constructor first and then overwrites the three header
        /// fields; the optional members stay null.
        /// </summary>
        public GamePiece(GamePieceType type, bool isPlayerOwned, int ownedByPlayer) : this()
        {
            Type = type;
            IsPlayerOwned = isPlayerOwned;
            OwnedByPlayer = ownedByPlayer;
        }

        /// <summary>
        /// Returns the same state as the parameterless constructor: Undefined type, not owned,
        /// owner -1.
        /// </summary>
        public static GamePiece CreateEmpty()
        {
            return new GamePiece();
        }

        /// <summary>
        /// Hands the duplication to Serializer.Clone; CopyMeasured makes the same call but passes
        /// the caller's counter by ref, so the clone call can add to it.
        /// </summary>
        public GamePiece Copy()
        {
            return Thrift.Utilities.Serializer.Clone<GamePiece>(this);
        }

        public GamePiece CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone<GamePiece>(this, ref memoryConsumption);
        }

        /// <summary>
        /// Fields may arrive in any order. Each is matched by ID and must also carry the expected
        /// wire type; otherwise TProtocolUtil.Skip consumes it rather than misreading it, which
        /// also lets unknown IDs pass. If an ID repeats, the later value replaces the earlier one.
        /// Optional fields missing from the stream are not cleared, so reading into a reused
        /// instance keeps their earlier values.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            // Only the three header fields are tracked. After ReadStructEnd, any that never
            // arrived makes Read throw TProtocolException with INVALID_DATA; for example, a stream
            // holding only fields 1 and 3 fails on IsPlayerOwned. By then the fields that did
            // arrive have already been assigned.
            bool isset_Type = false;
            bool isset_IsPlayerOwned = false;
            bool isset_OwnedByPlayer = false;
            iprot.ReadStructBegin();
            // Loops until the Stop marker. ReadFieldEnd follows every field, including skipped
            // ones, so the protocol stays in step.
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32)
                        {
                            Type = (GamePieceType)iprot.ReadI32();
                            isset_Type = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Bool)
                        {
                            IsPlayerOwned = iprot.ReadBool();
                            isset_IsPlayerOwned = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.I32)
                        {
                            OwnedByPlayer = iprot.ReadI32();
                            isset_OwnedByPlayer = true;
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 10:
                        if (field.Type == TType.Struct)
                        {
                            // A fresh Tile is built and filled from the nested struct, replacing
                            // any earlier reference rather than reading into it; the other struct
                            // cases work the same way.
                            AsTile = new Tile();
                            AsTile.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 11:
                        if (field.Type == TType.Struct)
                        {
                            AsValueChip = new ValueChip();
                            AsValueChip.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 12:
                        if (field.Type == TType.Struct)
                        {
                            AsBuildAble = new BuildAble();
                            AsBuildAble.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 13:
                        if (field.Type == TType.Struct)
                        {
                            AsHarbor = new Harbor();
                            AsHarbor.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 14:
                        if (field.Type == TType.Bool)
                        {
                            IsActive = iprot.ReadBool();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 15:
                        if (field.Type == TType.I32)
                        {
                            ActivateRoundNumber = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 16:
                        if (field.Type == TType.Struct)
                        {
                            AsBarbar = new Barbar();
                            AsBarbar.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 17:
                        if (field.Type == TType.Struct)
                        {
                            AsMerchant = new Merchant();
                            AsMerchant.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 18:
                        if (field.Type == TType.I32)
                        {
                            UpgradedRoundNumber = iprot.ReadI32();
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 19:
                        if (field.Type == TType.Struct)
                        {
                            AsTreasure = new Treasure();
                            AsTreasure.Read(iprot);
                        }
                        else
                        {
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // The ID numbers are the wire contract, so changing any case label here or its
                    // match in Write breaks compatibility with data already written.
                    case 100:
                        if (field.Type == TType.Struct)
                        {
                            AsRobber = new Robber();
                            AsRobber.Read(iprot);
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
            if (!isset_Type)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_IsPlayerOwned)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
            if (!isset_OwnedByPlayer)
            {
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            }
        }

        /// <summary>
        /// Writes header fields 1, 2 and 3 unconditionally, then the optional fields in ascending
        /// ID order, each only if non-null or HasValue. It closes with WriteFieldStop, which is
        /// what ends Read's loop. The single TField is reused for every field by overwriting its
        /// name, type and ID before each WriteFieldBegin.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("GamePiece");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "type";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)Type);
            oprot.WriteFieldEnd();
            field.Name = "isPlayerOwned";
            field.Type = TType.Bool;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteBool(IsPlayerOwned);
            oprot.WriteFieldEnd();
            field.Name = "ownedByPlayer";
            field.Type = TType.I32;
            field.ID = 3;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(OwnedByPlayer);
            oprot.WriteFieldEnd();
            if (AsTile != null)
            {
                field.Name = "asTile";
                field.Type = TType.Struct;
                field.ID = 10;
                oprot.WriteFieldBegin(field);
                AsTile.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsValueChip != null)
            {
                field.Name = "asValueChip";
                field.Type = TType.Struct;
                field.ID = 11;
                oprot.WriteFieldBegin(field);
                AsValueChip.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsBuildAble != null)
            {
                field.Name = "asBuildAble";
                field.Type = TType.Struct;
                field.ID = 12;
                oprot.WriteFieldBegin(field);
                AsBuildAble.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsHarbor != null)
            {
                field.Name = "asHarbor";
                field.Type = TType.Struct;
                field.ID = 13;
                oprot.WriteFieldBegin(field);
                AsHarbor.Write(oprot);
                oprot.WriteFieldEnd();
            }
            // Presence is decided by HasValue, so IsActive false is still written as field 14
            // while null leaves it out.
            if (IsActive.HasValue)
            {
                field.Name = "isActive";
                field.Type = TType.Bool;
                field.ID = 14;
                oprot.WriteFieldBegin(field);
                oprot.WriteBool(IsActive.Value);
                oprot.WriteFieldEnd();
            }
            if (ActivateRoundNumber.HasValue)
            {
                field.Name = "activateRoundNumber";
                field.Type = TType.I32;
                field.ID = 15;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(ActivateRoundNumber.Value);
                oprot.WriteFieldEnd();
            }
            if (AsBarbar != null)
            {
                field.Name = "asBarbar";
                field.Type = TType.Struct;
                field.ID = 16;
                oprot.WriteFieldBegin(field);
                AsBarbar.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsMerchant != null)
            {
                field.Name = "asMerchant";
                field.Type = TType.Struct;
                field.ID = 17;
                oprot.WriteFieldBegin(field);
                AsMerchant.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (UpgradedRoundNumber.HasValue)
            {
                field.Name = "upgradedRoundNumber";
                field.Type = TType.I32;
                field.ID = 18;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(UpgradedRoundNumber.Value);
                oprot.WriteFieldEnd();
            }
            if (AsTreasure != null)
            {
                field.Name = "asTreasure";
                field.Type = TType.Struct;
                field.ID = 19;
                oprot.WriteFieldBegin(field);
                AsTreasure.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsRobber != null)
            {
                field.Name = "asRobber";
                field.Type = TType.Struct;
                field.ID = 100;
                oprot.WriteFieldBegin(field);
                AsRobber.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// The as-cast yields null both for a null argument and for an unrelated type, so either
        /// returns false. Members are compared through the static object.Equals, which treats two
        /// nulls as equal, boxes the value and nullable members, and calls the nested types' own
        /// Equals for the As* references.
        /// </summary>
        public override bool Equals(object that)
        {
            var other = that as GamePiece;
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Equals(Type, other.Type)
                && Equals(IsPlayerOwned, other.IsPlayerOwned)
                && Equals(OwnedByPlayer, other.OwnedByPlayer)
                && Equals(AsTile, other.AsTile)
                && Equals(AsValueChip, other.AsValueChip)
                && Equals(AsBuildAble, other.AsBuildAble)
                && Equals(AsHarbor, other.AsHarbor)
                && Equals(IsActive, other.IsActive)
                && Equals(ActivateRoundNumber, other.ActivateRoundNumber)
                && Equals(AsBarbar, other.AsBarbar)
                && Equals(AsMerchant, other.AsMerchant)
                && Equals(UpgradedRoundNumber, other.UpgradedRoundNumber)
                && Equals(AsTreasure, other.AsTreasure)
                && Equals(AsRobber, other.AsRobber);
        }

        /// <summary>
        /// Folds each field in declaration order with hash = hash*397 XOR fieldHash, so pieces that
        /// are equal under Equals get equal hashes, and absent optional members add 0. In the
        /// default unchecked context the multiplication wraps on overflow. Example: starting from
        /// 0, after Type the hash is just Type's hash; if that were 2 and IsPlayerOwned were true
        /// (hash 1), the next value is 2*397 XOR 1 = 794 XOR 1 = 795.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = 0;
            hashcode = (hashcode * 397) ^ Type.GetHashCode();
            hashcode = (hashcode * 397) ^ IsPlayerOwned.GetHashCode();
            hashcode = (hashcode * 397) ^ OwnedByPlayer.GetHashCode();
            hashcode = (hashcode * 397) ^ (AsTile == null ? 0 : AsTile.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsValueChip == null ? 0 : AsValueChip.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsBuildAble == null ? 0 : AsBuildAble.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsHarbor == null ? 0 : AsHarbor.GetHashCode());
            hashcode = (hashcode * 397) ^ (!IsActive.HasValue ? 0 : IsActive.GetHashCode());
            hashcode = (hashcode * 397) ^ (!ActivateRoundNumber.HasValue ? 0 : ActivateRoundNumber.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsBarbar == null ? 0 : AsBarbar.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsMerchant == null ? 0 : AsMerchant.GetHashCode());
            hashcode = (hashcode * 397) ^ (!UpgradedRoundNumber.HasValue ? 0 : UpgradedRoundNumber.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsTreasure == null ? 0 : AsTreasure.GetHashCode());
            hashcode = (hashcode * 397) ^ (AsRobber == null ? 0 : AsRobber.GetHashCode());
            return hashcode;
        }

        /// <summary>
        /// Lists the header fields always and the optional ones only when present, in the same
        /// order as Write. Nullable members are cast to object so Append formats the boxed
        /// underlying value.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("GamePiece(");
            sb.Append(", Type: ");
            sb.Append(Type);
            sb.Append(", IsPlayerOwned: ");
            sb.Append(IsPlayerOwned);
            sb.Append(", OwnedByPlayer: ");
            sb.Append(OwnedByPlayer);
            if (AsTile != null)
            {
                sb.Append(", AsTile: ");
                sb.Append(AsTile);
            }
            if (AsValueChip != null)
            {
                sb.Append(", AsValueChip: ");
                sb.Append(AsValueChip);
            }
            if (AsBuildAble != null)
            {
                sb.Append(", AsBuildAble: ");
                sb.Append(AsBuildAble);
            }
            if (AsHarbor != null)
            {
                sb.Append(", AsHarbor: ");
                sb.Append(AsHarbor);
            }
            if (IsActive.HasValue)
            {
                sb.Append(", IsActive: ");
                sb.Append((object)IsActive);
            }
            if (ActivateRoundNumber.HasValue)
            {
                sb.Append(", ActivateRoundNumber: ");
                sb.Append((object)ActivateRoundNumber);
            }
            if (AsBarbar != null)
            {
                sb.Append(", AsBarbar: ");
                sb.Append(AsBarbar);
            }
            if (AsMerchant != null)
            {
                sb.Append(", AsMerchant: ");
                sb.Append(AsMerchant);
            }
            if (UpgradedRoundNumber.HasValue)
            {
                sb.Append(", UpgradedRoundNumber: ");
                sb.Append((object)UpgradedRoundNumber);
            }
            if (AsTreasure != null)
            {
                sb.Append(", AsTreasure: ");
                sb.Append(AsTreasure);
            }
            if (AsRobber != null)
            {
                sb.Append(", AsRobber: ");
                sb.Append(AsRobber);
            }
            sb.Append(")");
            return sb.ToString();
        }
    }
}
