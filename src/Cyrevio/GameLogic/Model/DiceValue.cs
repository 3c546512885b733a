/*
 * Holds two integer die values and reads and writes them as a Thrift struct in which both fields
 * are required. Equality and hashing use both values in order, so swapping the two dice gives an
 * object that is not equal.
 */
namespace Cyrevio.GameLogic.Model {
  using System;
  using System.Text;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Collections;
  using Thrift.Utilities;
  
  
  [Serializable]
  public class DiceValue : TAbstractBase, TBase
  {
    /// <summary>
    /// No range is enforced here, and any int read from the stream is accepted.
    /// </summary>
    public int DiceOne;
    public int DiceTwo;
    public DiceValue() {
    }
    
    public DiceValue(int diceOne, int diceTwo) : this() {
      this.DiceOne = diceOne;
      this.DiceTwo = diceTwo;
    }
    
    public static DiceValue CreateEmpty() {
      // Both dice start at 0.
      DiceValue ret = new DiceValue();
      return ret;
    }

    public DiceValue Copy() {
      return Serializer.Clone(this);
    }

    public DiceValue CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot) {
      // Each flag records one required die. If either die is missing after the loop, Read throws
      // INVALID_DATA.
      bool isset_diceOne = false;
      bool isset_diceTwo = false;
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
              DiceOne = iprot.ReadI32();
              isset_diceOne = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              DiceTwo = iprot.ReadI32();
              isset_diceTwo = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped, so a stream with extra fields still reads.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_diceOne) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_diceTwo) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }
    
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("DiceValue");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "diceOne";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DiceOne);
      oprot.WriteFieldEnd();
      field.Name = "diceTwo";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DiceTwo);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that) {
      var other = that as DiceValue;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Both values must match in their own positions, so dice of 3 and 4 are not equal to dice of
      // 4 and 3.
      return object.Equals(DiceOne, other.DiceOne)
        && object.Equals(DiceTwo, other.DiceTwo);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Example: with DiceOne 3 and DiceTwo 4, the first step gives 3. Then 3*397 is 1191, and
        // 1191 XOR 4 is 1187. Swapped, the result is 4*397 = 1588, and 1588 XOR 3 is 1591.
        hashcode = (hashcode * 397) ^ DiceOne.GetHashCode();
        hashcode = (hashcode * 397) ^ DiceTwo.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("DiceValue(");
      __sb.Append(", DiceOne: ");
      __sb.Append(this.DiceOne);
      __sb.Append(", DiceTwo: ");
      __sb.Append(this.DiceTwo);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
