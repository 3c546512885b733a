/*
 * Wraps a string-keyed dictionary of ProductDescription values and carries it over Thrift as a
 * single map field. Read builds a new dictionary from the count in the map header, reading a
 * string key and then a nested ProductDescription through that type's Read for each entry, and
 * throws INVALID_DATA if field 1 never appears. Write mirrors this layout, writing each key string
 * followed by its value struct. ShopContent holds these categories as its map values and drives
 * their Read and Write.
 */
using System.Collections.Generic;
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Common.Shop
{
  [Serializable]
  public class ProductCategory : TAbstractBase, TBase
  {

    public Dictionary<string, Common.Shop.ProductDescription> Product;

    public ProductCategory()
    {
    }

    public ProductCategory(Dictionary<string, Common.Shop.ProductDescription> Product) : this()
    {
      this.Product = Product;
    }

    public static ProductCategory CreateEmpty()
    {
      // The dictionary is created so that Write, which reads Product.Count, can run on an empty
      // category.
      var result = new ProductCategory{ Product = new Dictionary<string, Common.Shop.ProductDescription>()};
      return result;
    }

    public ProductCategory Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ProductCategory CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      bool isset_Product = false;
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
            if (field.Type == TType.Map) {
              {
                // A repeated field 1 discards the entries read from any earlier occurrence.
                Product = new Dictionary<string, Common.Shop.ProductDescription>();
                TMap _map23 = iprot.ReadMapBegin();
                for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
                {
                  string _key25;
                  Common.Shop.ProductDescription _val26;
                  _key25 = iprot.ReadString();
                  _val26 = new Common.Shop.ProductDescription();
                  _val26.Read(iprot);
                  // Assigning through the indexer means a key repeated in the stream overwrites
                  // the earlier value instead of throwing, as Add would.
                  Product[_key25] = _val26;
                }
                iprot.ReadMapEnd();
              }
              isset_Product = true;
            } else { 
              // A map field sent with a different wire type is skipped and leaves isset_Product
              // false, which then triggers the exception below.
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
      if (!isset_Product)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProductCategory");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Product";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // Product must be non-null, and so must each stored value, since Write is called on every
        // one of them.
        oprot.WriteMapBegin(new TMap(TType.String, TType.Struct, Product.Count));
        // Entries are written in the dictionary's key enumeration order, and each key is looked up
        // again to fetch its value.
        foreach (string _iter27 in Product.Keys)
        {
          oprot.WriteString(_iter27);
          Product[_iter27].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProductCategory;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(Product, other.Product);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // With one field and a start of 0 the result is just TCollections.GetHashCode(Product),
        // since (0*397)^h equals h.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Product));
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("ProductCategory(");
      __sb.Append(", Product: ");
      // Append(object) uses the Dictionary's ToString, which yields its type name rather than its
      // entries.
      __sb.Append(Product);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
