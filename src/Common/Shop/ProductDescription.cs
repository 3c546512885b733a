/*
 * Describes one product by an id, a description text, an enum product type and a price held as a
 * string, and carries it over Thrift. Read accepts fields 1 to 4 in any order, skips unknown IDs
 * and fields whose wire type does not match, and throws INVALID_DATA unless all four fields were
 * seen. Write emits the four fields in ID order and sends the enum as its int value.
 * ProductCategory stores these objects as its map values and calls Read and Write on each one.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Common.Shop
{
  [Serializable]
  public class ProductDescription : TAbstractBase, TBase
  {

    public string Id;

    public string Description;

    public ProductConsumableType ProductType;

    public string Price;

    public ProductDescription()
    {
    }

    public ProductDescription(string Id, string Description, ProductConsumableType ProductType, string Price) : this()
    {
      this.Id = Id;
      this.Description = Description;
      this.ProductType = ProductType;
      this.Price = Price;
    }

    public static ProductDescription CreateEmpty()
    {
      // All four fields keep their defaults: the three strings are null and ProductType holds the
      // enum's zero value.
      var result = new ProductDescription{};
      return result;
    }

    public ProductDescription Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ProductDescription CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      // One flag per field; all four fields are required.
      bool isset_Id = false;
      bool isset_Description = false;
      bool isset_ProductType = false;
      bool isset_Price = false;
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
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
              isset_Id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
              isset_Description = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              // The cast accepts any int, so a value the enum does not name is stored as is rather
              // than rejected.
              ProductType = (ProductConsumableType)iprot.ReadI32();
              isset_ProductType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              // Price arrives as a string, so no numeric parsing or range check happens here.
              Price = iprot.ReadString();
              isset_Price = true;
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
      // All four checks raise the same INVALID_DATA code, so the exception does not say which
      // field was absent.
      if (!isset_Id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Description)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_ProductType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Price)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProductDescription");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      field.Name = "Description";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
      field.Name = "ProductType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // The enum is written as its underlying int, which matches the cast in Read.
      oprot.WriteI32((int)ProductType);
      oprot.WriteFieldEnd();
      field.Name = "Price";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Price);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProductDescription;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Object.Equals accepts a null string on either side, and the two enum values are compared
      // by value after boxing.
      return System.Object.Equals(Id, other.Id) && System.Object.Equals(Description, other.Description) && System.Object.Equals(ProductType, other.ProductType) && System.Object.Equals(Price, other.Price);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // These calls need Id, Description and Price to be non-null, otherwise GetHashCode throws
        // a NullReferenceException.
        hashcode = (hashcode * 397) ^ (Id.GetHashCode());
        hashcode = (hashcode * 397) ^ (Description.GetHashCode());
        hashcode = (hashcode * 397) ^ (ProductType.GetHashCode());
        hashcode = (hashcode * 397) ^ (Price.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("ProductDescription(");
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", Description: ");
      __sb.Append(Description);
      __sb.Append(", ProductType: ");
      // An enum is appended by its name, or by its number when the value has no name.
      __sb.Append(ProductType);
      __sb.Append(", Price: ");
      __sb.Append(Price);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
