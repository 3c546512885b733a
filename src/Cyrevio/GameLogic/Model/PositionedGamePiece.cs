/*
 * Holds a game piece together with its current hex-grid position and the position it held before
 * its last move, and reads and writes that data as a Thrift struct. MoveToPosition is the only
 * method here that fills LastPosition: it copies the current position there before setting the new
 * one. Piece and Position are required on the wire, while LastPosition is optional and only
 * written when set. Equals and GetHashCode compare by value, so two separate instances with equal
 * fields count as the same dictionary key.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;
using Thrift;


namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class PositionedGamePiece : TAbstractBase, TBase
  {
    public GamePiece Piece;

    public HexGridPosition Position;

    public HexGridPosition LastPosition;

    public PositionedGamePiece()
    {
    }

    public PositionedGamePiece(GamePiece piece, HexGridPosition position) : this()
    {
      this.Piece = piece;
      this.Position = position;
    }

    public void MoveToPosition(HexGridPosition pos)
    {
      // Save the old position first; the board operations rely on LastPosition to find and remove
      // the entry under the old key.
      LastPosition = Position;
      Position = pos;
    }

    public static PositionedGamePiece CreateEmpty()
    {
      return new PositionedGamePiece()
      {
        Piece = GamePiece.CreateEmpty(),
        Position = HexGridPosition.CreateEmpty(),
      };
    }

    public PositionedGamePiece Copy()
    {
      // Copy and CopyMeasured go through a serialize-and-load round trip, so the copy shares no
      // Piece or position objects with the source.
      return Serializer.Clone(this);
    }

    public PositionedGamePiece CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_piece = false;
      bool isset_position = false;
      iprot.ReadStructBegin();
      while (true)
      {
        // Fields may arrive in any order; the loop ends only at the Stop marker, and each field is
        // closed with ReadFieldEnd before the next is read.
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              this.Piece = new GamePiece();
              this.Piece.Read(iprot);
              isset_piece = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              this.Position = new HexGridPosition();
              this.Position.Read(iprot);
              isset_position = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              this.LastPosition = new HexGridPosition();
              this.LastPosition.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped rather than rejected, so data with extra fields can
          // still be read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // LastPosition has no isset check: a struct without field 3 keeps whatever LastPosition held
      // before Read.
      if (!isset_piece)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_position)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PositionedGamePiece");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "piece";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // Piece and Position are written unconditionally, so both must be non-null before Write is
      // called.
      Piece.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "position";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Position.Write(oprot);
      oprot.WriteFieldEnd();
      if (LastPosition != null) {
        field.Name = "lastPosition";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        LastPosition.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PositionedGamePiece;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(Piece, other.Piece)
        && System.Object.Equals(Position, other.Position)
        && System.Object.Equals(LastPosition, other.LastPosition);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Combines each field's hash with the multiply-by-397 and XOR pattern; unchecked lets the
        // products wrap instead of throwing. Piece and Position must be non-null here, while a
        // null LastPosition contributes 0.
        hashcode = (hashcode * 397) ^ (Piece.GetHashCode());
        hashcode = (hashcode * 397) ^ (Position.GetHashCode());
        hashcode = (hashcode * 397) ^ (LastPosition == null ? 0 : LastPosition.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("PositionedGamePiece(");
      __sb.Append(", Piece: ");
      __sb.Append(Piece);
      __sb.Append(", Position: ");
      __sb.Append(Position == null ? "<null>" : Position.ToString());
      if (LastPosition != null) {
        __sb.Append(", LastPosition: ");
        __sb.Append(LastPosition == null ? "<null>" : LastPosition.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
