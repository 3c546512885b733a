/*
 * Carries the choice made when a city is lost to barbarians: the new settlement piece type, a slot
 * index, and an optional wall flag, and moves them through a Thrift protocol. NewSettlementType
 * and ChoosingSlot are required and always written. LoseWall is nullable: Write sends it only when
 * it has a value, and Read leaves it null when it is absent, so null travels as "not sent".
 * Equals, GetHashCode and ToString treat a null LoseWall as a state of its own.
 */
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
  [System.Serializable]
  public class LoseCityFromBarbarians_GameAction : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public GamePieceType NewSettlementType;
    public int ChoosingSlot;
    public bool? LoseWall;
    
    public LoseCityFromBarbarians_GameAction() {
    }
    
    /// <summary>
    /// Sets only the two required fields; LoseWall stays null, so Write leaves it out.
    /// </summary>
    public LoseCityFromBarbarians_GameAction(GamePieceType newSettlementType
    , int choosingSlot) : this() {
      this.NewSettlementType = newSettlementType;
      this.ChoosingSlot = choosingSlot;
    }
    
    
    public static LoseCityFromBarbarians_GameAction CreateEmpty() {
      LoseCityFromBarbarians_GameAction ret = new LoseCityFromBarbarians_GameAction();
      return ret;
    }

    public LoseCityFromBarbarians_GameAction Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public LoseCityFromBarbarians_GameAction CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }
    
    /// <summary>
    /// Follows the same loop as the other structs: fields are matched by ID, and mismatched wire
    /// types or unknown IDs are skipped. Only IDs 1 and 2 are tracked as required.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_newSettlementType = false;
      bool isset_choosingSlot = false;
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
            if (field.Type == TType.I32) {
              // The enum travels as its raw integer, and any int is accepted here without checking
              // that it names a defined GamePieceType member.
              NewSettlementType = (GamePieceType)iprot.ReadI32();
              isset_newSettlementType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ChoosingSlot = iprot.ReadI32();
              isset_choosingSlot = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // This field is optional, so no isset flag is kept and its absence raises no error. Read
          // never clears LoseWall, so on a reused instance an earlier value survives input that
          // lacks field 3.
          case 3:
            if (field.Type == TType.Bool) {
              LoseWall = iprot.ReadBool();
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
      if (!isset_newSettlementType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_choosingSlot)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      TStruct struc = new TStruct("LoseCityFromBarbarians_GameAction");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "newSettlementType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)NewSettlementType);
      oprot.WriteFieldEnd();
      field.Name = "choosingSlot";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ChoosingSlot);
      oprot.WriteFieldEnd();
      // Leaving field 3 off the wire when LoseWall is null is how Read can tell "not set" apart
      // from false.
      if (LoseWall != null) {
        field.Name = "loseWall";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(LoseWall.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as LoseCityFromBarbarians_GameAction;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // Comparing the nullable LoseWall through Object.Equals makes two nulls equal, and a null
      // never equals false.
      return System.Object.Equals(NewSettlementType, other.NewSettlementType)
        && System.Object.Equals(ChoosingSlot, other.ChoosingSlot)
        && System.Object.Equals(LoseWall, other.LoseWall);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ NewSettlementType.GetHashCode();
        hashcode = (hashcode * 397) ^ ChoosingSlot.GetHashCode();
        // A null LoseWall contributes 0, the same as false.GetHashCode(), so null and false land
        // on the same hash while Equals still tells them apart.
        hashcode = (hashcode * 397) ^ (LoseWall == null ? 0 : LoseWall.GetHashCode());
      }
      return hashcode;
    }
    
    public override string ToString() {
      var __sb = new System.Text.StringBuilder( "LoseCityFromBarbarians_GameAction(");
      __sb.Append(", NewSettlementType: ");
      __sb.Append(NewSettlementType);
      __sb.Append(", ChoosingSlot: ");
      __sb.Append(ChoosingSlot);
      // LoseWall is listed only when it is set, matching what Write would send.
      if (LoseWall != null) {
        __sb.Append(", LoseWall: ");
        __sb.Append(LoseWall);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
