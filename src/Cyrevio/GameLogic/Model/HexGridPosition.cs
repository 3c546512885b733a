/*
 * Holds one location on the hex grid, which may be a face, an edge or a corner, tagged by PosType,
 * with normally only the matching As* field filled. The typed constructors store a copy of their
 * argument and call Sort, so edges and corners keep their faces in a fixed order. The HasSame*
 * checks and the order-sensitive Equals depend on that order. Read and the untyped constructors do
 * not sort, so positions built those ways keep whatever face order they were given. The type is a
 * Thrift struct in which only posType is required and each position field is written only when
 * non-null.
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
    public class HexGridPosition : TAbstractBase, TBase
    {
        /// <summary>
        /// Tag for the kind of position stored; nothing in this class keeps it in step with which
        /// As* field is non-null.
        /// </summary>
        public HexGridPositionType PosType;
        public FacePosition AsFacePos;
        public EdgePosition AsEdgePos;
        public CornerPosition AsCornerPos;

        /// <summary>
        /// Stores the result of Copy rather than the argument itself; for a face, Sort has nothing
        /// to reorder.
        /// </summary>
        public HexGridPosition(FacePosition facePosition)
        {
            this.PosType = HexGridPositionType.Face;
            this.AsFacePos = facePosition.Copy();
            this.Sort();
        }

        public HexGridPosition(EdgePosition edgePosition)
        {
            this.PosType = HexGridPositionType.Edge;
            this.AsEdgePos = edgePosition.Copy();
            this.Sort();
        }

        public HexGridPosition(CornerPosition cornerPosition)
        {
            this.PosType = HexGridPositionType.Corner;
            this.AsCornerPos = cornerPosition.Copy();
            this.Sort();
        }

        /// <summary>
        /// Leaves all three position fields null, so IsValid returns false until one of them is
        /// assigned.
        /// </summary>
        public HexGridPosition()
        {
        }

        public HexGridPosition(HexGridPositionType posType) : this()
        {
            this.PosType = posType;
        }

        /// <summary>
        /// Looks only at the position fields, not at PosType. A position built with just a PosType
        /// is invalid, and one with any field set is valid whatever its tag says.
        /// </summary>
        public bool IsValid()
        {
            return (AsFacePos != null) || (AsEdgePos != null) || (AsCornerPos != null);
        }

        /// <summary>
        /// Both positions must have AsFacePos set; a null on either side throws.
        /// </summary>
        public bool HasSameFacePosition(HexGridPosition otherPos)
        {
            return (AsFacePos.X == otherPos.AsFacePos.X && AsFacePos.Y == otherPos.AsFacePos.Y);
        }

        /// <summary>
        /// Compares the three corner faces slot by slot, so it only detects the same corner when
        /// both were stored in the same order, as Sort arranges. Both sides need AsCornerPos with
        /// all three faces set.
        /// </summary>
        public bool HasSameCornerPosition(HexGridPosition otherPos)
        {
            return
                (AsCornerPos.FaceA.X == otherPos.AsCornerPos.FaceA.X && AsCornerPos.FaceA.Y == otherPos.AsCornerPos.FaceA.Y) &&
                (AsCornerPos.FaceB.X == otherPos.AsCornerPos.FaceB.X && AsCornerPos.FaceB.Y == otherPos.AsCornerPos.FaceB.Y) &&
                (AsCornerPos.FaceC.X == otherPos.AsCornerPos.FaceC.X && AsCornerPos.FaceC.Y == otherPos.AsCornerPos.FaceC.Y);
        }

        /// <summary>
        /// Compares slot by slot like the corner check: an unsorted ((2,2),(1,2)) does not match a
        /// sorted ((1,2),(2,2)). Both sides need AsEdgePos set.
        /// </summary>
        public bool HasSameEdgePosition(HexGridPosition otherPos)
        {
            return
                (AsEdgePos.FaceA.X == otherPos.AsEdgePos.FaceA.X && AsEdgePos.FaceA.Y == otherPos.AsEdgePos.FaceA.Y) &&
                (AsEdgePos.FaceB.X == otherPos.AsEdgePos.FaceB.X && AsEdgePos.FaceB.Y == otherPos.AsEdgePos.FaceB.Y);
        }

        /// <summary>
        /// Returns true when any non-null corner face equals facePos by value. A position without a
        /// corner, such as a face or an edge, always gives false.
        /// </summary>
        public bool IsCornerConnectedToFacePostion(FacePosition facePos)
        {
            if (AsCornerPos == null)
                return false;
            if ((AsCornerPos.FaceA != null && AsCornerPos.FaceA.Equals(facePos)) ||
                (AsCornerPos.FaceB != null && AsCornerPos.FaceB.Equals(facePos)) ||
                (AsCornerPos.FaceC != null && AsCornerPos.FaceC.Equals(facePos)))
                return true;
            return false;
        }

        /// <summary>
        /// Puts the two edge faces in ascending order with CompareFacePositions and passes corners
        /// to CornerPosition.Sort; a face is left alone. Both edge faces must be non-null, because
        /// the comparer reads their coordinates. Running it again on an already sorted edge leaves
        /// the edge unchanged.
        /// </summary>
        public void Sort()
        {
            if (AsEdgePos != null)
            {
                List<FacePosition> sortedList = new List<FacePosition>();
                sortedList.Add(AsEdgePos.FaceA);
                sortedList.Add(AsEdgePos.FaceB);
                // With FaceA (2,2) and FaceB (1,2), the comparer returns 1 for (2,2) against
                // (1,2). The list becomes (1,2), (2,2), so the faces are swapped.
                sortedList.Sort(CompareFacePositions);
                AsEdgePos.FaceA = sortedList[0];
                AsEdgePos.FaceB = sortedList[1];
            }
            if (AsCornerPos != null)
            {
                AsCornerPos.Sort();
            }
        }

        /// <summary>
        /// Uses the same ordering as FacePosition.CompareTo, X first and then Y, but returns
        /// exactly -1, 0 or 1. For example, (2,5) against (2,3) gives 1, and (2,3) against (2,3)
        /// gives 0.
        /// </summary>
        private static int CompareFacePositions(FacePosition a, FacePosition b)
        {
            if (a.X > b.X || (a.X == b.X && a.Y > b.Y))
                return 1;
            else if (a.X == b.X && a.Y == b.Y)
                return 0;
            else
                return -1;
        }

        public static HexGridPosition CreateEmpty()
        {
            HexGridPosition pos = new HexGridPosition();
            return pos;
        }

        public HexGridPosition Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public HexGridPosition CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Only posType is required. A position field is assigned only when present with struct
        /// type, so reading into an instance that already has a field set keeps that field when the
        /// stream omits it. No Sort is run on the values read.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isset_posType = false;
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
                            PosType = (HexGridPositionType)iprot.ReadI32();
                            isset_posType = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct)
                        {
                            AsFacePos = new FacePosition();
                            AsFacePos.Read(iprot);
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.Struct)
                        {
                            AsEdgePos = new EdgePosition();
                            AsEdgePos.Read(iprot);
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.Struct)
                        {
                            AsCornerPos = new CornerPosition();
                            AsCornerPos.Read(iprot);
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
            if (!isset_posType)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// The tag is always written, and each position field only when it is non-null, so an
        /// invalid position round-trips as just its tag.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("HexGridPosition");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "posType";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32((int)PosType);
            oprot.WriteFieldEnd();
            if (AsFacePos != null)
            {
                field.Name = "asFacePos";
                field.Type = TType.Struct;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                AsFacePos.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsEdgePos != null)
            {
                field.Name = "asEdgePos";
                field.Type = TType.Struct;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                AsEdgePos.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (AsCornerPos != null)
            {
                field.Name = "asCornerPos";
                field.Type = TType.Struct;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                AsCornerPos.Write(oprot);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as HexGridPosition;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Compares the tag and all three fields. Because EdgePosition equality depends on face
            // order, two edges match only if both were sorted the same way.
            return System.Object.Equals(PosType, other.PosType)
                && System.Object.Equals(AsFacePos, other.AsFacePos)
                && System.Object.Equals(AsEdgePos, other.AsEdgePos)
                && System.Object.Equals(AsCornerPos, other.AsCornerPos);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // A null position field contributes 0 to the mix, in step with Equals treating two
                // nulls as equal.
                hashcode = (hashcode * 397) ^ PosType.GetHashCode();
                hashcode = (hashcode * 397) ^ (AsFacePos == null ? 0 : AsFacePos.GetHashCode());
                hashcode = (hashcode * 397) ^ (AsEdgePos == null ? 0 : AsEdgePos.GetHashCode());
                hashcode = (hashcode * 397) ^ (AsCornerPos == null ? 0 : AsCornerPos.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("HexGridPosition(");
            __sb.Append(", PosType: ");
            __sb.Append(PosType);
            if (AsFacePos != null)
            {
                __sb.Append(", AsFacePos: ");
                __sb.Append(AsFacePos== null ? "<null>" : AsFacePos.ToString());
            }
            if (AsEdgePos != null)
            {
                __sb.Append(", AsEdgePos: ");
                __sb.Append(AsEdgePos== null ? "<null>" : AsEdgePos.ToString());
            }
            if (AsCornerPos != null)
            {
                __sb.Append(", AsCornerPos: ");
                __sb.Append(AsCornerPos== null ? "<null>" : AsCornerPos.ToString());
            }
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
