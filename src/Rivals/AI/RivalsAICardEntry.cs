/*
 * Pairs a RivalsCardData with a RivalsAICardLocation enum and carries them over Thrift as a struct
 * with two fields. Read decodes the card data through its nested Read and the location as an int,
 * skipping unknown or mistyped fields, and throws INVALID_DATA unless both arrived. Write sends
 * the two fields in ID order. Equals, GetHashCode and ToString combine the same two fields.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Rivals.AI
{
  [Serializable]
  public class RivalsAICardEntry : TAbstractBase, TBase
  {

    public Rivals.GameLogic.Model.RivalsCardData CardData;

    public RivalsAICardLocation CardLocation;

    public RivalsAICardEntry()
    {
    }

    public RivalsAICardEntry(Rivals.GameLogic.Model.RivalsCardData cardData, RivalsAICardLocation cardLocation) : this()
    {
      this.CardData = cardData;
      this.CardLocation = cardLocation;
    }

    public static RivalsAICardEntry CreateEmpty()
    {
      // CardData is filled because Write calls CardData.Write; CardLocation stays at the enum's
      // zero value.
      return new RivalsAICardEntry{ CardData = Rivals.GameLogic.Model.RivalsCardData.CreateEmpty()};
    }

    public RivalsAICardEntry Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public RivalsAICardEntry CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      // Both fields are required and tracked apart from the order in which they arrive.
      bool isset_CardData = false;
      bool isset_CardLocation = false;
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
            if (field.Type == TType.Struct) {
              // A new RivalsCardData reads its own nested struct, so a repeated field 1 replaces
              // the earlier card data.
              CardData = new Rivals.GameLogic.Model.RivalsCardData();
              CardData.Read(iprot);
              isset_CardData = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // The cast accepts any int, so a location the enum does not name is stored without
              // complaint.
              CardLocation = (RivalsAICardLocation)iprot.ReadI32();
              isset_CardLocation = true;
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
      if (!isset_CardData)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      // The checks run only after the struct end, so a struct that lacks either field is fully
      // consumed before it is rejected.
      if (!isset_CardLocation)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsAICardEntry");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "cardData";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // CardData must be non-null, because its Write is called directly.
      CardData.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "cardLocation";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CardLocation);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as RivalsAICardEntry;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // CardData is compared through its own Equals, and the location is compared by boxed value.
      return System.Object.Equals(CardData, other.CardData) && System.Object.Equals(CardLocation, other.CardLocation);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // CardData must be non-null here. Example: a card hash of 4 and a location whose hash is 1
        // give 4, then (4*397)^1 = 1588^1 = 1589.
        hashcode = (hashcode * 397) ^ (CardData.GetHashCode());
        hashcode = (hashcode * 397) ^ (CardLocation.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("RivalsAICardEntry(");
      __sb.Append(", CardData: ");
      // A missing CardData is printed as <null> rather than causing an exception.
      __sb.Append(CardData== null ? "<null>" : CardData.ToString());
      __sb.Append(", CardLocation: ");
      __sb.Append(CardLocation);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
