/*
 * Identifies one hexagonal face by integer X and Y coordinates, and derives its six neighbors, six
 * edges and six corners from them. GetNeighbors fixes the ring order that both GetEdges and
 * GetCornerByDirection index into. CompareTo defines the lexicographic order (X, then Y) that
 * GetEdges uses to put the lower face first in each edge. The class is also a Thrift struct with
 * two required i32 fields and value-based Equals and GetHashCode.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;

namespace Cyrevio.GameLogic.Model
{
    [Serializable]
    public class FacePosition : TAbstractBase, TBase, IComparable<FacePosition>
    {
        public int X;
        public int Y;

        /// <summary>
        /// The float components are cast to int, which truncates toward zero: (2.7, -1.5) becomes
        /// (2, -1).
        /// </summary>
        public FacePosition(Vector2 asVector)
        {
            this.X = (int)asVector.x;
            this.Y = (int)asVector.y;
        }

        public FacePosition()
        {
        }

        public FacePosition(int x, int y) : this()
        {
            this.X = x;
            this.Y = y;
        }

        public HexGridPosition ToHexGridPosition
        {
            get { return new HexGridPosition(this); }
        }

        public Vector2 AsVector
        {
            get { return new Vector2(X, Y); }
        }

        /// <summary>
        /// For (0,0) the list is (1,0), (1,-1), (0,-1), (-1,0), (-1,1), (0,1). Each pair of
        /// consecutive entries, including index 5 with index 0, differs by one of these same six
        /// offsets. That is what lets GetCornerByDirection build a corner from two consecutive
        /// neighbors.
        /// </summary>
        public FacePosition[] GetNeighbors()
        {
            FacePosition[] neighbors = new FacePosition[6];
            neighbors[0] = new FacePosition(X+1, Y);
            neighbors[1] = new FacePosition(X+1, Y-1);
            neighbors[2] = new FacePosition(X, Y-1);
            neighbors[3] = new FacePosition(X-1, Y);
            neighbors[4] = new FacePosition(X-1, Y+1);
            neighbors[5] = new FacePosition(X, Y+1);
            return neighbors;
        }

        /// <summary>
        /// Entry i is the edge shared with neighbor i, with the lower face by CompareTo stored
        /// first, so both faces of an edge produce equal EdgePosition objects. Example for (2,3):
        /// neighbor (3,3) is higher, giving ((2,3),(3,3)); neighbor (1,3) is lower, giving
        /// ((1,3),(2,3)).
        /// </summary>
        public EdgePosition[] GetEdges()
        {
            EdgePosition[] result = new EdgePosition[6];
            var neighbors = GetNeighbors();
            for (var i = 0; i < 6; i++)
            {
                if (neighbors[i] < this)
                    result[i] = new EdgePosition(neighbors[i], this);
                else
                    result[i] = new EdgePosition(this, neighbors[i]);
            }
            return result;
        }

        /// <summary>
        /// Builds the corner from this face and the two consecutive neighbors for the given
        /// direction; RightBottom wraps around to pair neighbors 5 and 0. An enum value outside the
        /// six cases leaves FaceB and FaceC as CornerPosition.CreateEmpty set them.
        /// </summary>
        public CornerPosition GetCornerByDirection(HexGridCornerDirections cornerDir)
        {
            CornerPosition result = CornerPosition.CreateEmpty();
            result.FaceA = this;
            var neighbors = GetNeighbors();
            switch (cornerDir)
            {
                case HexGridCornerDirections.RightTop:
                    result.FaceB = neighbors[0];
                    result.FaceC = neighbors[1];
                    break;
                case HexGridCornerDirections.Top:
                    result.FaceB = neighbors[1];
                    result.FaceC = neighbors[2];
                    break;
                case HexGridCornerDirections.LeftTop:
                    result.FaceB = neighbors[2];
                    result.FaceC = neighbors[3];
                    break;
                case HexGridCornerDirections.LeftBottom:
                    result.FaceB = neighbors[3];
                    result.FaceC = neighbors[4];
                    break;
                case HexGridCornerDirections.Bottom:
                    result.FaceB = neighbors[4];
                    result.FaceC = neighbors[5];
                    break;
                case HexGridCornerDirections.RightBottom:
                    result.FaceB = neighbors[5];
                    result.FaceC = neighbors[0];
                    break;
            }
            result.Sort();

            return result;
        }

        /// <summary>
        /// Returns the corners in the same direction order as the switch in GetCornerByDirection,
        /// starting at RightTop. Each call rebuilds the neighbor array.
        /// </summary>
        public CornerPosition[] GetCorners()
        {
            var result = new[]
            {
                GetCornerByDirection(HexGridCornerDirections.RightTop),
                GetCornerByDirection(HexGridCornerDirections.Top),
                GetCornerByDirection(HexGridCornerDirections.LeftTop),
                GetCornerByDirection(HexGridCornerDirections.LeftBottom),
                GetCornerByDirection(HexGridCornerDirections.Bottom),
                GetCornerByDirection(HexGridCornerDirections.RightBottom)
            };

            return result;
        }

        /// <summary>
        /// Orders by X first and uses Y only to break ties: (1,9) &lt; (2,0) and (2,0) &lt; (2,3).
        /// b must be non-null, since its fields are read directly.
        /// </summary>
        public int CompareTo(FacePosition b)
        {
            if (this.X == b.X)
                return this.Y.CompareTo(b.Y);
            else
                return this.X.CompareTo(b.X);
        }

        public static FacePosition CreateEmpty()
        {
            FacePosition pos = new FacePosition();
            return pos;
        }

        public FacePosition Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public FacePosition CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Both coordinates are required: a struct that ends without an i32 for ID 1 or ID 2 throws
        /// INVALID_DATA. Fields with the wrong type or an unknown ID are skipped.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isset_x = false;
            bool isset_y = false;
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
                            X = iprot.ReadI32();
                            isset_x = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.I32)
                        {
                            Y = iprot.ReadI32();
                            isset_y = true;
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
            if (!isset_x)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_y)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("FacePosition");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "x";
            field.Type = TType.I32;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(X);
            oprot.WriteFieldEnd();
            field.Name = "y";
            field.Type = TType.I32;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            oprot.WriteI32(Y);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as FacePosition;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return System.Object.Equals(X, other.X)
                && System.Object.Equals(Y, other.Y);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // With X=1 and Y=2, the hash is (1*397) ^ 2 = 399.
                hashcode = (hashcode * 397) ^ (X.GetHashCode());
                hashcode = (hashcode * 397) ^ (Y.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("FacePosition(");
            __sb.Append(", X: ");
            __sb.Append(X);
            __sb.Append(", Y: ");
            __sb.Append(Y);
            __sb.Append(")");
            return __sb.ToString();
        }

        /// <summary>
        /// Only &lt; and &gt; are defined, and == is not overloaded, so == on two FacePosition
        /// instances tests reference identity. Value equality needs Equals, or CompareTo returning
        /// 0.
        /// </summary>
        public static bool operator <(FacePosition a, FacePosition b)
        {
            int result = a.CompareTo(b);
            return (result < 0);
        }
        public static bool operator >(FacePosition a, FacePosition b)
        {
            int result = a.CompareTo(b);
            return (result > 0);
        }
    }
}
