/*
 * Records a player id, a board position, a tile type, a value chip and a resource bundle, and
 * reads and writes them as a Thrift struct in which all five fields are required. Read builds
 * fresh HexGridPosition and CardBundleModel objects and hands the stream to their own Read, then
 * throws INVALID_DATA if any of the five fields never arrived. Write and GetHashCode call straight
 * into the two nested objects, so those objects must be non-null. CreateEmpty provides them, and
 * only Equals and ToString tolerate nulls.
 */
namespace Cyrevio.GameLogic.Model {
  using System;
  using System.Text;
  using Thrift.Protocol;
  using Thrift.Transport;
  using Thrift.Collections;
  using Thrift.Utilities;
  
  
  [Serializable]
  public class FogField_GameActionState : TAbstractBase, TBase
  {
    
    public int PlayerId;
    
    ///<summary>
    /// HexGridPosition of the fog to be removed.
    ///</summary>
    public HexGridPosition TilePosition;
    
    ///<summary>
    /// The TileType of the fog that will be removed.
    ///</summary>
    public TileTypes TileType;
    
    ///<summary>
    /// The valuechip of the fog that will be removed.
    ///</summary>
    public ValueChipTypes ValueChip;
    
    /// <summary>
    /// This member is required and nested, and it must be non-null for Write and GetHashCode.
    /// </summary>
    public CardBundleModel Resources;
    public FogField_GameActionState() {
    }
    
    public FogField_GameActionState(int playerId, HexGridPosition tilePosition, TileTypes tileType, ValueChipTypes valueChip, CardBundleModel resources) : this() {
      this.PlayerId = playerId;
      this.TilePosition = tilePosition;
      this.TileType = tileType;
      this.ValueChip = valueChip;
      this.Resources = resources;
    }
    
    public static FogField_GameActionState CreateEmpty() {
      // The nested members are created empty so that Write and GetHashCode can run. PlayerId,
      // TileType and ValueChip keep their zero defaults.
      return new FogField_GameActionState(){TilePosition = HexGridPosition.CreateEmpty(), Resources = CardBundleModel.CreateEmpty(), };
    }

    public FogField_GameActionState Copy() {
      return Serializer.Clone(this);
    }

    public FogField_GameActionState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot) {
      // There is one flag per required field, and all five are checked after the stop marker. Any
      // missing field gives the same INVALID_DATA exception.
      bool isset_playerId = false;
      bool isset_tilePosition = false;
      bool isset_tileType = false;
      bool isset_valueChip = false;
      bool isset_resources = false;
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
              PlayerId = iprot.ReadI32();
              isset_playerId = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              // A new position object is created for each occurrence, so the last one in the
              // stream replaces any earlier one.
              TilePosition = new HexGridPosition();
              TilePosition.Read(iprot);
              isset_tilePosition = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // Like ValueChip below, the cast accepts any int without checking it against the
              // enum's members.
              TileType = (TileTypes)iprot.ReadI32();
              isset_tileType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              ValueChip = (ValueChipTypes)iprot.ReadI32();
              isset_valueChip = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              // The stream is handed to the new bundle's Read, and this loop continues with the
              // next field afterwards.
              Resources = new CardBundleModel();
              Resources.Read(iprot);
              isset_resources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd closes each field, whether it was read or skipped.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      if (!isset_playerId) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_tilePosition) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_tileType) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_valueChip) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
      if (!isset_resources) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }
    }
    
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("FogField_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "playerId";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PlayerId);
      oprot.WriteFieldEnd();
      field.Name = "tilePosition";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // This calls into TilePosition directly, so a null position fails here.
      TilePosition.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "tileType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TileType);
      oprot.WriteFieldEnd();
      field.Name = "valueChip";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)ValueChip);
      oprot.WriteFieldEnd();
      field.Name = "resources";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Resources.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }
    
    public override bool Equals(object that) {
      var other = that as FogField_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // object.Equals returns true for two nulls and otherwise defers to the nested object's own
      // Equals.
      return object.Equals(PlayerId, other.PlayerId)
        && object.Equals(TilePosition, other.TilePosition)
        && object.Equals(TileType, other.TileType)
        && object.Equals(ValueChip, other.ValueChip)
        && object.Equals(Resources, other.Resources);
    }
    
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ PlayerId.GetHashCode();
        // Unlike Equals, this dereferences TilePosition and Resources, so both must be non-null.
        hashcode = (hashcode * 397) ^ TilePosition.GetHashCode();
        hashcode = (hashcode * 397) ^ TileType.GetHashCode();
        hashcode = (hashcode * 397) ^ ValueChip.GetHashCode();
        hashcode = (hashcode * 397) ^ Resources.GetHashCode();
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("FogField_GameActionState(");
      __sb.Append(", PlayerId: ");
      __sb.Append(this.PlayerId);
      __sb.Append(", TilePosition: ");
      // A null nested object prints as <null> instead of throwing.
      __sb.Append(this.TilePosition== null ? "<null>" : this.TilePosition.ToString());
      __sb.Append(", TileType: ");
      __sb.Append(this.TileType);
      __sb.Append(", ValueChip: ");
      __sb.Append(this.ValueChip);
      __sb.Append(", Resources: ");
      __sb.Append(this.Resources== null ? "<null>" : this.Resources.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
