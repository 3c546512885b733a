/*
 * Represents one edge of the hex grid as the pair of faces that share it, and reads and writes
 * that pair as a Thrift struct with two required struct fields. Equals and GetHashCode compare
 * FaceA and FaceB in their stored order, so two edges are equal only when their faces come in the
 * same order. FacePosition.GetEdges and HexGridPosition.Sort both put the lower face first to keep
 * that order consistent. Read, Write and GetHashCode all call into both faces, so a usable
 * instance needs both set.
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
    public class EdgePosition : TAbstractBase, TBase
    {
        /// <summary>
        /// When built by FacePosition.GetEdges this is the lower face by FacePosition ordering (X,
        /// then Y). This class does not enforce that order itself.
        /// </summary>
        public FacePosition FaceA;
        public FacePosition FaceB;

        public EdgePosition()
        {
        }

        /// <summary>
        /// Stores the faces in the order given. To match an edge produced by GetEdges, callers must
        /// pass the lower face first.
        /// </summary>
        public EdgePosition(FacePosition faceA, FacePosition faceB) : this()
        {
            this.FaceA = faceA;
            this.FaceB = faceB;
        }

        /// <summary>
        /// Wraps the edge in a HexGridPosition of type Edge, whose constructor stores a Copy and
        /// sorts its two faces.
        /// </summary>
        public HexGridPosition ToHexGridPosition
        {
            get { return new HexGridPosition(this); }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this fills both faces, so Write and GetHashCode do
        /// not meet null fields.
        /// </summary>
        public static EdgePosition CreateEmpty()
        {
            EdgePosition pos = new EdgePosition();
            pos.FaceA = FacePosition.CreateEmpty();
            pos.FaceB = FacePosition.CreateEmpty();
            return pos;
        }

        public EdgePosition Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public EdgePosition CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        /// <summary>
        /// Both fields are required: if the stop marker arrives without a struct for ID 1 or ID 2,
        /// reading throws INVALID_DATA. A known ID with another wire type, or an unknown ID, is
        /// skipped rather than rejected.
        /// </summary>
        public void Read(TProtocol iprot)
        {
            bool isset_faceA = false;
            bool isset_faceB = false;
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
                        if (field.Type == TType.Struct)
                        {
                            FaceA = new FacePosition();
                            FaceA.Read(iprot);
                            isset_faceA = true;
                        }
                        else
                        { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct)
                        {
                            FaceB = new FacePosition();
                            FaceB.Read(iprot);
                            isset_faceB = true;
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
            if (!isset_faceA)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
            if (!isset_faceB)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        /// <summary>
        /// Writes both faces unconditionally, so FaceA and FaceB must be non-null.
        /// </summary>
        public void Write(TProtocol oprot)
        {
            TStruct struc = new TStruct("EdgePosition");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "faceA";
            field.Type = TType.Struct;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            FaceA.Write(oprot);
            oprot.WriteFieldEnd();
            field.Name = "faceB";
            field.Type = TType.Struct;
            field.ID = 2;
            oprot.WriteFieldBegin(field);
            FaceB.Write(oprot);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that)
        {
            var other = that as EdgePosition;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The comparison depends on order: ((1,2),(2,2)) does not equal ((2,2),(1,2)).
            return System.Object.Equals(FaceA, other.FaceA)
                && System.Object.Equals(FaceB, other.FaceB);
        }

        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                // The hash starts from 0, so after this line it equals FaceA's hash. The next line
                // multiplies by 397 before mixing in FaceB, so swapped faces generally hash
                // differently. Both faces must be non-null.
                hashcode = (hashcode * 397) ^ (FaceA.GetHashCode());
                hashcode = (hashcode * 397) ^ (FaceB.GetHashCode());
            }
            return hashcode;
        }

        public override string ToString()
        {
            StringBuilder __sb = new StringBuilder("EdgePosition(");
            __sb.Append(", FaceA: ");
            __sb.Append(FaceA== null ? "<null>" : FaceA.ToString());
            __sb.Append(", FaceB: ");
            __sb.Append(FaceB== null ? "<null>" : FaceB.ToString());
            __sb.Append(")");
            return __sb.ToString();
        }
    }
}
