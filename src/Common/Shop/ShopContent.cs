/*
 * Holds the shop's list of categories and a map from each category to a ProductCategory, and
 * carries both over Thrift. Read rebuilds the list from int values. For the map it reads an int
 * key and then a ProductCategory, whose own Read in turn decodes its ProductDescription entries,
 * so one call decodes the whole nested tree. It throws INVALID_DATA unless both fields were
 * present. Write emits the list and then the map. Read and Write do not check whether a listed
 * category has a map entry, or whether a map key appears in the list.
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
  public class ShopContent : TAbstractBase, TBase
  {

    public List<Common.Shop.ProductCategoryEnum> Categories;

    public Dictionary<Common.Shop.ProductCategoryEnum, Common.Shop.ProductCategory> ProductCategories;

    public ShopContent()
    {
    }

    public ShopContent(List<Common.Shop.ProductCategoryEnum> Categories, Dictionary<Common.Shop.ProductCategoryEnum, Common.Shop.ProductCategory> ProductCategories) : this()
    {
      this.Categories = Categories;
      this.ProductCategories = ProductCategories;
    }

    public static ShopContent CreateEmpty()
    {
      // Both collections are created because Write reads Count on each of them.
      return new ShopContent{ Categories = new List<Common.Shop.ProductCategoryEnum>(), ProductCategories = new Dictionary<Common.Shop.ProductCategoryEnum, Common.Shop.ProductCategory>()};
    }

    public ShopContent Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public ShopContent CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      bool isset_Categories = false;
      bool isset_ProductCategories = false;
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
            if (field.Type == TType.List) {
              {
                // A repeated field 1 replaces the list rather than adding to it.
                Categories = new List<Common.Shop.ProductCategoryEnum>();
                TList _list14 = iprot.ReadListBegin();
                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                {
                  Common.Shop.ProductCategoryEnum _elem16;
                  // Each category is cast from a raw int with no range check, so values the enum
                  // does not name pass through.
                  _elem16 = (Common.Shop.ProductCategoryEnum)iprot.ReadI32();
                  Categories.Add(_elem16);
                }
                iprot.ReadListEnd();
              }
              isset_Categories = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                ProductCategories = new Dictionary<Common.Shop.ProductCategoryEnum, Common.Shop.ProductCategory>();
                TMap _map17 = iprot.ReadMapBegin();
                for( int _i18 = 0; _i18 < _map17.Count; ++_i18)
                {
                  Common.Shop.ProductCategoryEnum _key19;
                  Common.Shop.ProductCategory _val20;
                  _key19 = (Common.Shop.ProductCategoryEnum)iprot.ReadI32();
                  // Each value is a fresh ProductCategory whose Read consumes its whole nested map
                  // before the next key is read, so the reader stays aligned only if that call
                  // reads exactly one struct.
                  _val20 = new Common.Shop.ProductCategory();
                  _val20.Read(iprot);
                  // Indexer assignment lets a repeated key overwrite the earlier ProductCategory
                  // without an error.
                  ProductCategories[_key19] = _val20;
                }
                iprot.ReadMapEnd();
              }
              isset_ProductCategories = true;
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
      if (!isset_Categories)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      // Both checks run after the struct end, so a stream that carries only one of the two fields
      // is rejected.
      if (!isset_ProductCategories)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ShopContent");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Categories";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The list header declares I32 elements, which matches Read decoding each one with
        // ReadI32.
        oprot.WriteListBegin(new TList(TType.I32, Categories.Count));
        foreach (Common.Shop.ProductCategoryEnum _iter21 in Categories)
        {
          oprot.WriteI32((int)_iter21);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "ProductCategories";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // Keys are written as I32 and values as structs, in dictionary key order.
        // ProductCategories and each stored value must be non-null, because Write is called on
        // every value.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ProductCategories.Count));
        foreach (Common.Shop.ProductCategoryEnum _iter22 in ProductCategories.Keys)
        {
          oprot.WriteI32((int)_iter22);
          ProductCategories[_iter22].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ShopContent;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Two instances are equal only when both the list and the map match according to
      // TCollections.Equals.
      return TCollections.Equals(Categories, other.Categories) && TCollections.Equals(ProductCategories, other.ProductCategories);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Example: a list hash of 2 and a map hash of 7 give 2, then (2*397)^7 = 794^7 = 797.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Categories));
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(ProductCategories));
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("ShopContent(");
      __sb.Append(", Categories: ");
      // Both collections are appended through their own ToString, which prints type names rather
      // than contents.
      __sb.Append(Categories);
      __sb.Append(", ProductCategories: ");
      __sb.Append(ProductCategories);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
