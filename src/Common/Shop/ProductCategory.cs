/*
 * Groups products under one ProductCategoryEnum value and carries that group over Thrift.
 * Categories are created from enum names (the string constructor or CreateCategoryList) or from
 * the enum directly. Read and Write encode the category as an I32 and the products as a list of
 * Product structs, delegating each element to Product.Read and Product.Write. Copy clones through
 * Serializer, and Equals and GetHashCode combine the category and the product list.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using Thrift;
using Thrift.Protocol;
using Thrift.Collections;
using Thrift.Utilities;

namespace Common.Shop
{
  [Serializable]
  public class ProductCategory : TAbstractBase, TBase
  {
    public ProductCategoryEnum Category;
    public List<Product> Products;

    /// <summary>
    /// Enum.Parse matches member names case-sensitively and throws ArgumentException for an unknown
    /// name; the products list reference is stored as given, so later changes to it show here.
    /// </summary>
    public ProductCategory(string name, List<Product> products)
    { 
      this.Category = (ProductCategoryEnum)(int)Enum.Parse(typeof(ProductCategoryEnum), name);
      this.Products = products;
    }

    public ProductCategory()
    {
    }

    public ProductCategory(ProductCategoryEnum Category, List<Product> Products) : this()
    {
      this.Category = Category;
      this.Products = Products;
    }

    /// <summary>
    /// Returns an empty list when key is absent. Names that fail to parse are logged and skipped,
    /// so the result can be shorter than the input but keeps its order; for example,
    /// ["Coins","Foo"] yields [Coins] plus a warning.
    /// </summary>
    public static List<ProductCategoryEnum> CreateCategoryList(GSData data, string key)
    {
      List<ProductCategoryEnum> catList = new List<ProductCategoryEnum>();
      if (data.ContainsKey(key))
      {
        List<string> categories = data.GetStringList(key);
        foreach(string cat in categories)
        {
          try
          {
            // Enum.Parse also accepts numeric strings such as "2", which pass here even if no
            // member has that value.
            ProductCategoryEnum category = (ProductCategoryEnum)(int)Enum.Parse(typeof(ProductCategoryEnum), cat);
            catList.Add(category);
          }
          catch (ArgumentException ex)
          {
            UnityEngine.Debug.LogException(ex);
            UnityEngine.Debug.LogWarning("ProductCategory: Unknown Category from backend!");
          }
        }
      }
      return catList;
    }

    /// <summary>
    /// Products is set to an empty list because Write counts and iterates it without a null check.
    /// </summary>
    public static ProductCategory CreateEmpty()
    {
        ProductCategory result = new ProductCategory();
        result.Products = new List<Product>();
        return result;
    }

    /// <summary>
    /// Returns a clone of the current ProductCategory.
    /// </summary>
    /// <returns>The clone.</returns>
    public ProductCategory Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Returns a clone of the current ProductCategory.
    /// Includes measuring of memoryConsumption consumed to clone the ProductCategory.
    /// </summary>
    /// <param name="memoryConsumption">Memory consumption.</param>
    /// <returns>The clone.</returns>
    public ProductCategory CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }
    
    /// <summary>
    /// Both fields are required; the Products flag is set only when a list-typed field 2 was
    /// actually read, and missing either throws INVALID_DATA after the struct is consumed.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      bool isset_Category = false;
      bool isset_Products = false;

      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Category = (ProductCategoryEnum)iprot.ReadI32();
              isset_Category = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // Replaces any existing list; each element goes through Product.Read, which throws
                // if that product lacks a required field.
                Products = new List<Product>();
                TList _list31 = iprot.ReadListBegin();
                for( int _i32 = 0; _i32 < _list31.Count; ++_i32)
                {
                  Product _elem33;
                  _elem33 = new Product();
                  _elem33.Read(iprot);
                  Products.Add(_elem33);
                }
                iprot.ReadListEnd();
              }
              isset_Products = true;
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
      if (!isset_Category)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Products)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Unlike Product.Write, the list field is always written, so Products must be non-null before
    /// calling.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProductCategory");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Category";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Category);
      oprot.WriteFieldEnd();
      field.Name = "Products";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Products.Count));
        foreach (Product _iter34 in Products)
        {
          _iter34.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ProductCategory;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(Category, other.Category)
        && TCollections.Equals(Products, other.Products);
    }

    /// <summary>
    /// Same 397-multiply-and-XOR combination as Product.GetHashCode, wrapping on overflow inside
    /// unchecked.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (Category.GetHashCode());
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(Products));
      }
      return hashcode;
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ProductCategory(");
      __sb.Append(", Category: ");
      __sb.Append(Category);
      __sb.Append(", Products: ");
      __sb.Append(Products);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
