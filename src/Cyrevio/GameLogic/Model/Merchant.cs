/*
 * Wraps a single hex-grid edge direction and serializes it as one required 32-bit integer field
 * with ID 1. Read fails with INVALID_DATA if that field is missing or has another wire type, and
 * it skips any other field it meets. Equality and hashing depend on the direction alone, so two
 * instances with the same direction act as the same key.
 */
using Thrift.Protocol;

namespace Cyrevio.GameLogic.Model
{
  [System.Serializable]
  public class Merchant : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
  {
    public HexGridEdgeDirections Direction;
    
    /// <summary>
    /// Direction starts at the enum's zero value.
    /// </summary>
    public Merchant() {
    }
    
    public Merchant(HexGridEdgeDirections direction) : this() {
      this.Direction = direction;
    }
    
    
    public static Merchant CreateEmpty() {
      Merchant ret = new Merchant();
      return ret;
    }

    public Merchant Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public Merchant CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }
    
    public void Read (Thrift.Protocol.TProtocol iprot)
    {
      bool isset_direction = false;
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
              // The raw integer is cast without a range check, so a value outside the enum's named
              // members is stored as-is rather than rejected.
              Direction = (HexGridEdgeDirections)iprot.ReadI32();
              isset_direction = true;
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
      // The exception is raised after the struct end has been read, so even on failure the stream
      // is already positioned past this struct.
      if (!isset_direction)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }
    
    public void Write(Thrift.Protocol.TProtocol oprot) {
      TStruct struc = new TStruct("Merchant");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "direction";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Direction);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Merchant;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // The same reference short-circuits to true above; otherwise only Direction decides the
      // result.
      return System.Object.Equals(Direction, other.Direction);
    }
    
    /// <summary>
    /// With one field the result is 0*397 XOR the direction's hash, which is exactly the
    /// direction's own hash code.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ Direction.GetHashCode();
      }
      return hashcode;
    }
    
    public override string ToString() {
      var __sb = new System.Text.StringBuilder( "Merchant(");
      __sb.Append(", Direction: ");
      __sb.Append(Direction);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
