/*
 * Records a choice of position on a hex grid: the allowed positions, the chosen one, piece types
 * before and after, and the pieces involved. Five fields are required on the wire. MovedGamePiece
 * (ID 4) is optional: Read accepts its absence, Write and ToString leave it out when null, and
 * hashing treats null as 0. Nested HexGridPosition and PositionedGamePiece values go through their
 * own Read and Write, so this class only frames them. Write and GetHashCode dereference the other
 * reference fields directly, so those must be set, as CreateEmpty and Read do, before either is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class CandidateSelection_GameActionState : TAbstractBase, TBase
  {

    /// <summary>
    /// Field 1, a list of structs; Read replaces it with a fresh list rather than appending to an
    /// existing one.
    /// </summary>
    public List<HexGridPosition> ValidPositions;

    public HexGridPosition SelectedPosition;

    public GamePieceType PrevType;

    /// <summary>
    /// The only optional field; the constructor does not take it, so it stays null unless assigned
    /// or read.
    /// </summary>
    public PositionedGamePiece MovedGamePiece;

    public PositionedGamePiece SelectedGamePiece;

    public GamePieceType SelectedType;
    /// <summary>
    /// Leaves every reference field null, which makes Write and GetHashCode throw; use CreateEmpty
    /// or Read to get a usable instance.
    /// </summary>
    public CandidateSelection_GameActionState()
    {
    }

    public CandidateSelection_GameActionState(List<HexGridPosition> validPositions, HexGridPosition selectedPosition, GamePieceType prevType, PositionedGamePiece selectedGamePiece, GamePieceType selectedType) : this()
    {
      this.ValidPositions = validPositions;
      this.SelectedPosition = selectedPosition;
      this.PrevType = prevType;
      this.SelectedGamePiece = selectedGamePiece;
      this.SelectedType = selectedType;
    }

    /// <summary>
    /// Fills the list and the two required struct fields with empty instances so the object can be
    /// written or hashed at once. MovedGamePiece stays null, and both enum fields keep their
    /// default value 0.
    /// </summary>
    public static CandidateSelection_GameActionState CreateEmpty() {
        return new CandidateSelection_GameActionState()
        {
            ValidPositions = new List<HexGridPosition>(),
            SelectedPosition = HexGridPosition.CreateEmpty(),
            SelectedGamePiece = PositionedGamePiece.CreateEmpty(),
        };
    }

    public CandidateSelection_GameActionState Copy() {
      return Serializer.Clone<CandidateSelection_GameActionState>(this);
    }

    public CandidateSelection_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone<CandidateSelection_GameActionState>(this, ref memoryConsumption);
    }

    /// <summary>
    /// Loops over fields until Stop and dispatches on ID. Each nested struct is created new and
    /// reads itself in place, consuming exactly its own bytes before the next field header.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_validPositions = false;
      bool isset_selectedPosition = false;
      bool isset_prevType = false;
      bool isset_selectedGamePiece = false;
      bool isset_selectedType = false;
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
            // Any list header enters this branch; its elements are then read as HexGridPosition
            // structs, _list0.Count of them.
            if (field.Type == TType.List) {
              {
                // Created before reading, so an empty list on the wire gives an empty, non-null
                // list, and a repeated field 1 discards the earlier contents.
                ValidPositions = new List<HexGridPosition>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  HexGridPosition _elem2 = new HexGridPosition();
                  _elem2.Read(iprot);
                  ValidPositions.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
              isset_validPositions = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              SelectedPosition = new HexGridPosition();
              SelectedPosition.Read(iprot);
              isset_selectedPosition = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              PrevType = (GamePieceType)iprot.ReadI32();
              isset_prevType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              // No isset flag is tracked for this field, so its absence never fails the read.
              MovedGamePiece = new PositionedGamePiece();
              MovedGamePiece.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              SelectedGamePiece = new PositionedGamePiece();
              SelectedGamePiece.Read(iprot);
              isset_selectedGamePiece = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              SelectedType = (GamePieceType)iprot.ReadI32();
              isset_selectedType = true;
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
      // The required checks run after the whole struct has been consumed. If any of the five is
      // missing, INVALID_DATA is thrown, and the fields already read stay assigned on this object.
      if (!isset_validPositions)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_selectedPosition)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_prevType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_selectedGamePiece)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_selectedType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CandidateSelection_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "validPositions";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares element type Struct and the current count, and Read loops exactly
        // that many times.
        oprot.WriteListBegin(new TList(TType.Struct, ValidPositions.Count));
        foreach (HexGridPosition _iter3 in ValidPositions)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "selectedPosition";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      SelectedPosition.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "prevType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)PrevType);
      oprot.WriteFieldEnd();
      // Optional field 4 is emitted only when present, which matches Read not requiring it.
      if (MovedGamePiece != null) {
        field.Name = "movedGamePiece";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        MovedGamePiece.Write(oprot);
        oprot.WriteFieldEnd();
      }
      field.Name = "selectedGamePiece";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      SelectedGamePiece.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "selectedType";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SelectedType);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      CandidateSelection_GameActionState other = that as CandidateSelection_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // object.Equals handles nulls on either side, so two states that both lack MovedGamePiece
      // are equal on that field; lists are compared through TCollections.Equals rather than by
      // reference.
      return TCollections.Equals(this.ValidPositions, other.ValidPositions)
        && object.Equals(this.SelectedPosition, other.SelectedPosition)
        && ((object)this.PrevType).Equals(other.PrevType)
        && object.Equals(this.MovedGamePiece, other.MovedGamePiece)
        && object.Equals(this.SelectedGamePiece, other.SelectedGamePiece)
        && ((object)this.SelectedType).Equals(other.SelectedType);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(ValidPositions);
        hashcode = (hashcode * 397) ^ SelectedPosition.GetHashCode();
        hashcode = (hashcode * 397) ^ PrevType.GetHashCode();
        // A null optional piece contributes 0, so two objects that both lack MovedGamePiece, and
        // so compare equal on it, also get the same hash.
        hashcode = (hashcode * 397) ^ (MovedGamePiece == null ? 0 : MovedGamePiece.GetHashCode());
        hashcode = (hashcode * 397) ^ SelectedGamePiece.GetHashCode();
        hashcode = (hashcode * 397) ^ SelectedType.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("CandidateSelection_GameActionState(");
      __sb.Append(", ValidPositions: ");
      // Appends the list object itself, using its ToString, not its elements one by one.
      __sb.Append(ValidPositions);
      __sb.Append(", SelectedPosition: ");
      __sb.Append(SelectedPosition== null ? "<null>" : SelectedPosition.ToString());
      __sb.Append(", PrevType: ");
      __sb.Append(PrevType);
      // Left out of the text entirely when null, just as Write leaves it out.
      if (MovedGamePiece != null) {
        __sb.Append(", MovedGamePiece: ");
        __sb.Append(MovedGamePiece== null ? "<null>" : MovedGamePiece.ToString());
      }
      __sb.Append(", SelectedGamePiece: ");
      __sb.Append(SelectedGamePiece== null ? "<null>" : SelectedGamePiece.ToString());
      __sb.Append(", SelectedType: ");
      __sb.Append(SelectedType);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
