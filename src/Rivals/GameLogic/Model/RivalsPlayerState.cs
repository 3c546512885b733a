/*
 * Holds one player's id, player type, hand of card states and optional AI card memory, and reads
 * and writes itself as a Thrift struct. Read walks fields by ID until a Stop marker, skips unknown
 * or mistyped fields, and then throws if id, playerType or handCards never arrived. Write emits
 * fields in ID order and includes field 4 only when it is non-null. Copy and CopyMeasured hand
 * cloning to Thrift.Utilities.Serializer. Equals and GetHashCode cover all four fields.
 */
namespace Rivals.GameLogic.Model
{
  [System.Serializable]
  public class RivalsPlayerState : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public int Id;
    public Common.GameLogic.Model.PlayerType PlayerType;
    public System.Collections.Generic.List<RivalsGameCardState> HandCards;
    /// <summary>
    /// This is the only field that Read does not require, and Write leaves it out when it is null.
    /// </summary>
    public Rivals.AI.RivalsAICardMemory AiCardMemory;

    public RivalsPlayerState()
    {
    }

    public RivalsPlayerState(int id, Common.GameLogic.Model.PlayerType playerType, System.Collections.Generic.List<RivalsGameCardState> handCards) : this()
    {
      this.Id = id;
      this.PlayerType = playerType;
      this.HandCards = handCards;
    }

    /// <summary>
    /// HandCards starts as an empty list rather than null because Write reads HandCards.Count
    /// unconditionally. Id and PlayerType keep their default values.
    /// </summary>
    public static RivalsPlayerState CreateEmpty()
    {
      return new RivalsPlayerState
      {
        HandCards = new System.Collections.Generic.List<RivalsGameCardState>()
      };
    }

    public RivalsPlayerState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary>
    /// The counter is passed by ref to the Serializer overload, so that call can update the
    /// caller's variable.
    /// </summary>
    public RivalsPlayerState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(Thrift.Protocol.TProtocol iprot)
    {
      // A flag is set only when its field arrives with the expected wire type. A mistyped field is
      // skipped and leaves its flag false, so the checks after the loop throw.
      bool isset_id = false;
      bool isset_playerType = false;
      bool isset_handCards = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop)
        {
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32)
            {
              Id = iprot.ReadI32();
              isset_id = true;
            }
            else
            {
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.I32)
            {
              // The cast does not check that the integer is a defined PlayerType member.
              PlayerType = (Common.GameLogic.Model.PlayerType) iprot.ReadI32();
              isset_playerType = true;
            }
            else
            {
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == Thrift.Protocol.TType.List)
            {
              {
                // A new list replaces any existing one, so reading into a reused instance does not
                // append to an old hand. A header with count 3 reads three cards in stream order.
                HandCards = new System.Collections.Generic.List<RivalsGameCardState>();
                Thrift.Protocol.TList _list40 = iprot.ReadListBegin();
                for( int _i41 = 0; _i41 < _list40.Count; ++_i41)
                {
                  RivalsGameCardState _elem42;
                  _elem42 = new RivalsGameCardState();
                  _elem42.Read(iprot);
                  HandCards.Add(_elem42);
                }
                iprot.ReadListEnd();
              }
              isset_handCards = true;
            }
            else
            {
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == Thrift.Protocol.TType.Struct)
            {
              // If field 4 is absent, AiCardMemory is not reset, so a reused instance keeps its
              // earlier value.
              AiCardMemory = new Rivals.AI.RivalsAICardMemory();
              AiCardMemory.Read(iprot);
            }
            else
            {
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // The required-field checks run after ReadStructEnd, so the whole struct has been consumed
      // before an exception is thrown.
      if (!isset_id)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_playerType)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_handCards)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }

    public void Write(Thrift.Protocol.TProtocol oprot)
    {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RivalsPlayerState");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "id";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Id);
      oprot.WriteFieldEnd();
      field.Name = "playerType";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int) PlayerType);
      oprot.WriteFieldEnd();
      field.Name = "handCards";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header records element type Struct and the current count, and each card then writes
        // itself in list order.
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, HandCards.Count));
        foreach (RivalsGameCardState _iter43 in HandCards)
        {
          _iter43.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      // When the memory is null, field 4 is not written at all, so a later Read leaves
      // AiCardMemory null on a fresh instance.
      if (AiCardMemory != null)
      {
        field.Name = "aiCardMemory";
        field.Type = Thrift.Protocol.TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        AiCardMemory.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as RivalsPlayerState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // HandCards is compared through TCollections.Equals instead of by list reference.
      // AiCardMemory goes through Object.Equals, so two null memories count as equal.
      return System.Object.Equals(Id, other.Id)
        && System.Object.Equals(PlayerType, other.PlayerType)
        && Thrift.Collections.TCollections.Equals(HandCards, other.HandCards)
        && System.Object.Equals(AiCardMemory, other.AiCardMemory);
    }

    public override int GetHashCode()
    {
      int hash = 0;
      // The shift-and-xor chain makes the hash depend on field order. For example, with Id 5 the
      // hash is 0*397^5 = 5, and the next step computes 5*397 = 1985 xor PlayerType's hash.
      hash = hash * 397 ^ Id.GetHashCode();
      hash = hash * 397 ^ PlayerType.GetHashCode();
      hash = hash * 397 ^ Thrift.Collections.TCollections.GetHashCode(HandCards);
      // A null memory contributes 0, which keeps the hash consistent with Equals treating two
      // nulls as equal.
      hash = hash * 397 ^ ((AiCardMemory == null) ? 0 : AiCardMemory.GetHashCode());
      return hash;
    }

    public override string ToString()
    {
      var __sb = new System.Text.StringBuilder( "RivalsPlayerState(");
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", PlayerType: ");
      __sb.Append(PlayerType);
      __sb.Append(", HandCards: ");
      // The list is appended through its own ToString, so individual cards are not expanded here.
      __sb.Append(HandCards);
      if (AiCardMemory != null)
      {
        __sb.Append(", AiCardMemory: ");
        __sb.Append(AiCardMemory== null ? "<null>" : AiCardMemory.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
