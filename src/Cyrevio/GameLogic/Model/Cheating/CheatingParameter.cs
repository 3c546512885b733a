/*
 * Stores one cheat parameter as a Thrift struct: a GameStateValues key and a list of int amounts.
 * Read needs both field 1 and field 2 and throws INVALID_DATA if either is missing or has the
 * wrong wire type. Write always emits both, so Amount must not be null. Copy, Equals and
 * GetHashCode work on the same two fields.
 */
namespace Cyrevio.GameLogic.Model.Cheating
{
  [System.SerializableAttribute()]
  public class CheatingParameter : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    
    #region Fields
    
    /// <summary>
    /// Field 1, carried as the enum's int value.
    /// </summary>
    public GameStateValues GameStateValue;
    /// <summary>
    /// Field 2, written as a Thrift list of I32 values in list order.
    /// </summary>
    public System.Collections.Generic.List<int> Amount;
    
    #endregion
    
    /// <summary>
    /// For initialization of all fields with default values.
    /// </summary>
    public CheatingParameter() : 
        base()
    {
    }
    
    /// <summary>
    /// For initialization of all fields with no default values.
    /// </summary>
    public CheatingParameter(
      GameStateValues gameStateValue, 
      System.Collections.Generic.List<int> amount) : 
        this() // assure that all optional and default values are set
    {
      // Stores the caller's list reference, not a copy.
      this.GameStateValue = gameStateValue;
      this.Amount = amount;
    }

    /// <summary>
    /// Gives an empty, non-null Amount so the instance can be written at once; GameStateValue keeps
    /// the enum value 0.
    /// </summary>
    public static CheatingParameter CreateEmpty()
    {
      return new CheatingParameter()
      {
        Amount = new System.Collections.Generic.List<int>()
      };
    }

    /// <summary> Deep (!) copies this instance </summary>
    public CheatingParameter Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    /// <summary> Deep (!) copies this instance AND calculates memory consumption in bytes </summary>
    public CheatingParameter CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Loops over incoming fields until Stop, taking IDs 1 and 2 and skipping any other ID or any
    /// field with an unexpected type, then checks that both required fields were seen.
    /// </summary>
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_gameStateValue = false;
      bool isset_amount = false;
      iprot.ReadStructBegin();
      while (true)
      {
        Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == Thrift.Protocol.TType.I32) {
              // Any int is cast to the enum without a range check.
              GameStateValue = (GameStateValues)iprot.ReadI32();
              isset_gameStateValue = true;
            } else { 
              Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == Thrift.Protocol.TType.List) {
              {
                // The list is rebuilt whenever field 2 appears, so a repeated field keeps only its
                // last contents.
                Amount = new System.Collections.Generic.List<int>();
                Thrift.Protocol.TList _list29 = iprot.ReadListBegin();
                for( int _i30 = 0; _i30 < _list29.Count; ++_i30)
                {
                  int _elem31;
                  _elem31 = iprot.ReadI32();
                  Amount.Add(_elem31);
                }
                iprot.ReadListEnd();
              }
              isset_amount = true;
            } else { 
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
      // These checks come after ReadStructEnd, so the struct is fully consumed first, and
      // GameStateValue may already be set when a missing Amount throws.
      if (!isset_gameStateValue)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
      if (!isset_amount)
        throw new Thrift.Protocol.TProtocolException(Thrift.Protocol.TProtocolException.INVALID_DATA);
    }
    
    /// <summary>
    /// Emits field 1 and then field 2 followed by Stop; the list header declares I32 elements and
    /// Amount.Count, and a null Amount throws at that Count access.
    /// </summary>
    public void Write(Thrift.Protocol.TProtocol oprot) {
      Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CheatingParameter");
      oprot.WriteStructBegin(struc);
      Thrift.Protocol.TField field = new Thrift.Protocol.TField();
      field.Name = "gameStateValue";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)GameStateValue);
      oprot.WriteFieldEnd();
      field.Name = "amount";
      field.Type = Thrift.Protocol.TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, Amount.Count));
        foreach (int _iter32 in Amount)
        {
          oprot.WriteI32(_iter32);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as CheatingParameter;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return 
        System.Object.Equals(GameStateValue, other.GameStateValue) && 
        Thrift.Collections.TCollections.Equals(Amount, other.Amount);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With a GameStateValue hash of h and a list hash of g, the result is (h*397) XOR g,
        // because the first step starts from 0 and 0*397 XOR h is h.
        hashcode = (hashcode * 397) ^ (GameStateValue.GetHashCode());
        hashcode = (hashcode * 397) ^ Thrift.Collections.TCollections.GetHashCode(Amount);
      }
      return hashcode;
    }

    public override string ToString()
    {
      // Amount is appended through List's ToString, which shows the type name rather than the
      // numbers.
      var __sb = new System.Text.StringBuilder("CheatingParameter(");
      __sb.Append(", GameStateValue: ");
      __sb.Append(GameStateValue);
      __sb.Append(", Amount: ");
      __sb.Append(Amount);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
