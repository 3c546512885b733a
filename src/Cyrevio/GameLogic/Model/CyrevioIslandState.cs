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
    public partial class CyrevioIslandState : TAbstractBase, TBase
    {
        public List<HexGridPosition> GamePieces;

        public CyrevioIslandState()
        {
            

        }

        public CyrevioIslandState(List<HexGridPosition> gamePieces) : this()
        {
            this.GamePieces = gamePieces;
        }

        public static CyrevioIslandState CreateEmpty()
        {
            return new CyrevioIslandState {
                GamePieces = new List<HexGridPosition>()
            };
        }

        public CyrevioIslandState Copy()
        {
            return Thrift.Utilities.Serializer.Clone(this);
        }

        public CyrevioIslandState CopyMeasured(ref int memoryConsumption)
        {
            return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
        }

        public void Read (TProtocol iprot)
        {
            bool isset_gamePieces = false;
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
                        if (field.Type == TType.List) {
                            {
                                GamePieces = new List<HexGridPosition>();
                                TList _list34 = iprot.ReadListBegin();
                                for( int _i35 = 0; _i35 < _list34.Count; ++_i35)
                                {
                                    HexGridPosition _elem36 = new HexGridPosition();
                                    _elem36 = new HexGridPosition();
                                    _elem36.Read(iprot);
                                    GamePieces.Add(_elem36);
                                }
                                iprot.ReadListEnd();
                            }
                            isset_gamePieces = true;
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
            if (!isset_gamePieces)
                throw new TProtocolException(TProtocolException.INVALID_DATA);
        }

        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("CyrevioIslandState");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            field.Name = "gamePieces";
            field.Type = TType.List;
            field.ID = 1;
            oprot.WriteFieldBegin(field);
            {
                oprot.WriteListBegin(new TList(TType.Struct, GamePieces.Count));
                foreach (HexGridPosition _iter37 in GamePieces)
                {
                    _iter37.Write(oprot);
                }
                oprot.WriteListEnd();
            }
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override bool Equals(object that) {
            var other = that as CyrevioIslandState;
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return TCollections.Equals(GamePieces, other.GamePieces);
        }

        public override int GetHashCode() {
            int hashcode = 0;
                hashcode = (hashcode * 397) ^ TCollections.GetHashCode(GamePieces);
            return hashcode;
        }

        public override string ToString() {
            StringBuilder __sb = new StringBuilder("CyrevioIslandState(");
            __sb.Append(", GamePieces: ");
            __sb.Append(GamePieces);
            __sb.Append(")");
            return __sb.ToString();
        }
    }

}
