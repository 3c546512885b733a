/*
 * Holds one shop item and its optional bundled sub-items, built either from backend GSData
 * dictionaries or from a Thrift protocol stream. CreateListFromGSData walks a "products" list and
 * passes each entry to CreateProductFromGSData. That method fills the fields, turns null strings
 * into empty ones through SetNullValuesToDefault, and attaches any "BundleProducts" entries as
 * child Products. Read and Write encode the same thirteen fields by Thrift field ID and recurse
 * into BundledProducts, and Copy clones through Serializer. Equals, GetHashCode and ToString cover
 * every field, including the child list.
 */
using System;
using System.Collections.Generic;
using GameSparks.Core;
using Thrift;
using Thrift.Protocol;
using Thrift.Collections;
using Thrift.Utilities;
using Common.Shop;

namespace Common.Shop
{
  /// <summary>
  /// Serializable and TBase, so both Serializer.Clone and Thrift transport work directly on the
  /// public fields below.
  /// </summary>
  [Serializable]
  public class Product : TAbstractBase, TBase
  {
    public string Id;
    public string Name;
    /// <summary>
    /// Kept as text; CreateProductFromGSData formats the backend's numeric price into it, with "-1"
    /// meaning the backend sent no price.
    /// </summary>
    public string Price;
    public string Description;
    public string AssetbundlePath;
    public bool AlreadyBought;
    public bool IsPurchasable;
    /// <summary>
    /// SetNullValuesToDefault does not touch this field, so it may stay null; Write and ToString
    /// then leave it out.
    /// </summary>
    public string NotPurchasableReason;
    public bool IsBundle;
    /// <summary>
    /// Children built from GSData carry only Name, AlreadyBought, Category, NotPurchasableReason
    /// and BundleAmount; their other strings end up empty.
    /// </summary>
    public List<Product> BundledProducts;
    public ProductCategoryEnum Category;
    public string Currency;
    /// <summary>
    /// Per-child quantity: children built from GSData default to 1, while a top-level product from
    /// GSData keeps 0 because nothing assigns it.
    /// </summary>
    public int BundleAmount;

    /// <summary>
    /// Builds a non-bundle product. SetNullValuesToDefault then swaps null strings (Currency
    /// included) for empty ones and supplies an empty BundledProducts list. Category and
    /// BundleAmount keep their default values.
    /// </summary>
    public Product(string id, string name, string price, string description, string assetbundlePath, bool alreadyBought, bool isNotAvailable)
    {
      Id = id;
      Name = name;
      Price = price;
      Description = description;
      AssetbundlePath = assetbundlePath;
      AlreadyBought = alreadyBought;
      IsPurchasable = isNotAvailable;
      IsBundle = false;
      SetNullValuesToDefault();
    }

    /// <summary>
    /// Same as the constructor above but marks the product as a bundle; a null bundledProducts
    /// argument is replaced by an empty list.
    /// </summary>
    public Product(string id, string name, string price, string description, string assetbundlePath, bool alreadyBought, bool isNotAvailable, List<Product> bundledProducts)
    {
      Id = id;
      Name = name;
      Price = price;
      Description = description;
      AssetbundlePath = assetbundlePath;
      AlreadyBought = alreadyBought;
      IsPurchasable = isNotAvailable;
      IsBundle = true;
      BundledProducts = bundledProducts;
      SetNullValuesToDefault();
    }

    /// <summary>
    /// Leaves every reference field null; Read and CreateProductFromGSData fill the fields after
    /// calling it.
    /// </summary>
    public Product()
    {
    }

    /// <summary>
    /// Sets every field except NotPurchasableReason and BundledProducts and skips
    /// SetNullValuesToDefault. Null arguments therefore stay null, and BundledProducts stays null,
    /// so Write omits field 10 for such an instance.
    /// </summary>
    public Product(string Id, string Name, string Price, string Description, string AssetbundlePath, bool AlreadyBought, bool IsPurchasable, bool IsBundle, ProductCategoryEnum Category, string Currency, int BundleAmount) : this()
    {
      this.Id = Id;
      this.Name = Name;
      this.Price = Price;
      this.Description = Description;
      this.AssetbundlePath = AssetbundlePath;
      this.AlreadyBought = AlreadyBought;
      this.IsPurchasable = IsPurchasable;
      this.IsBundle = IsBundle;
      this.Category = Category;
      this.Currency = Currency;
      this.BundleAmount = BundleAmount;
    }

    /// <summary>
    /// Returns an empty list when "products" is absent; otherwise keeps the backend order and gives
    /// every product the same category.
    /// </summary>
    public static List<Product> CreateListFromGSData(GSData data, ProductCategoryEnum category)
    {
      List<Product> products = new List<Product>();
      if (data.ContainsKey("products"))
      {
        List<GSData> productsList = data.GetGSDataList("products");
        foreach (GSData gsdProd in productsList)
        {
          Product product = Product.CreateProductFromGSData(gsdProd, category);
          products.Add(product);
        }
      }
      return products;
    }

    /// <summary>
    /// Guarantees non-null strings for the fields Write sends unconditionally, and a list for
    /// BundledProducts; NotPurchasableReason is deliberately not included.
    /// </summary>
    void SetNullValuesToDefault()
    {
      SetDefaultValue(ref this.Id);
      SetDefaultValue(ref this.Currency);
      SetDefaultValue(ref this.Name);
      SetDefaultValue(ref this.Price);
      SetDefaultValue(ref this.Description);
      SetDefaultValue(ref this.AssetbundlePath);

      if (this.BundledProducts == null)
      {
        this.BundledProducts = new List<Product>(0);
      }
    }

    /// <summary>
    /// Taking the field by ref lets this helper overwrite the field itself rather than a copy of
    /// the reference.
    /// </summary>
    void SetDefaultValue(ref string value)
    {
      if (value == null)
      {
        value = string.Empty;
      }
    }

    /// <summary>
    /// With a non-empty key present in data, the nested object under it is read; a missing key
    /// silently falls back to reading data itself.
    /// </summary>
    public static Product CreateProductFromGSData(GSData data, ProductCategoryEnum category, string key = null)
    {
      if (!string.IsNullOrEmpty(key) && data.ContainsKey(key))
      {
        data = data.GetGSData(key);
      }

      Product p = new Product();
      // For example, a backend price of 250 becomes "250"; a missing price becomes -1 and so "-1".
      p.Price = data.GetLong("Price").GetValueOrDefault(-1).ToString();
      p.Id = data.GetString("ID");
      p.Name = data.GetString("Name");
      p.Description = data.GetString("Description");
      // A missing flag counts as false, so a product without IsPurchasable is treated as not
      // purchasable.
      p.IsPurchasable = data.GetBoolean("IsPurchasable").GetValueOrDefault(false);
      p.AlreadyBought = data.GetBoolean("AlreadyBought").GetValueOrDefault(false);
      p.Category = category;
      p.NotPurchasableReason = data.GetString("ConditionText");
      p.AssetbundlePath = data.GetString("assetbundlePath");
      // Bundle status comes from the category passed in, not from anything in the data.
      p.IsBundle = (category == ProductCategoryEnum.Bundle);
      p.Currency = string.Empty;
      // Runs after all GetString lookups so any nulls they left become empty strings; it also
      // creates the empty BundledProducts list that the loop below appends to.
      p.SetNullValuesToDefault();

      if (data.ContainsKey("BundleProducts"))
      {
        List<GSData> bundleProductsList = data.GetGSDataList("BundleProducts");
        foreach (GSData bData in bundleProductsList)
        {
          Product bProduct = new Product();
          bProduct.Name = bData.GetString("Name");
          bProduct.AlreadyBought = bData.GetBoolean("AlreadyBought").GetValueOrDefault(false);
          bProduct.Category = category;
          bProduct.NotPurchasableReason = bData.GetString("ConditionText");
          // A child without "bundleAmount" counts as one unit.
          bProduct.BundleAmount = (int)bData.GetNumber("bundleAmount").GetValueOrDefault(1);
          // The child receives no Id, Price, Description or AssetbundlePath from the data, so
          // these become empty strings here.
          bProduct.SetNullValuesToDefault();

          if (p.BundledProducts == null)
          {
            p.BundledProducts = new List<Product>();
          }
          p.BundledProducts.Add(bProduct);
        }
      }

      return p;
    }

    /// <summary>
    /// Unlike GSData-built products, the result has all reference fields null.
    /// </summary>
    public static Product CreateEmpty()
    {
      Product result = new Product();
      return result;
    }

    /// <summary>
    /// Returns a clone of the current Product.
    /// </summary>
    /// <returns>The clone.</returns>
    public Product Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Returns a clone of the current Product.
    /// Includes measuring of memoryConsumption consumed to clone the Product.
    /// </summary>
    /// <param name="memoryConsumption">Memory consumption.</param>
    /// <returns>The clone.</returns>
    public Product CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    /// <summary>
    /// Thrift reading skips unknown field IDs and fields whose wire type does not match, so extra
    /// data is tolerated. After the stop marker it throws INVALID_DATA if any of the eleven
    /// required fields was missing. Only NotPurchasableReason (8) and BundledProducts (10) are
    /// optional. Fields assigned before the throw keep their new values.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      bool isset_Id = false;
      bool isset_Name = false;
      bool isset_Price = false;
      bool isset_Description = false;
      bool isset_AssetbundlePath = false;
      bool isset_AlreadyBought = false;
      bool isset_IsPurchasable = false;
      bool isset_IsBundle = false;
      bool isset_Category = false;
      bool isset_Currency = false;
      bool isset_bundleProductsAmount = false;

      iprot.ReadStructBegin();

      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        // Each ID must match the one Write uses for the same field, or values land in the wrong
        // member.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String)
            {
              Id = iprot.ReadString();
              isset_Id = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String)
            {
              Name = iprot.ReadString();
              isset_Name = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String)
            {
              Price = iprot.ReadString();
              isset_Price = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String)
            {
              Description = iprot.ReadString();
              isset_Description = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String)
            {
              AssetbundlePath = iprot.ReadString();
              isset_AssetbundlePath = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool)
            {
              AlreadyBought = iprot.ReadBool();
              isset_AlreadyBought = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Bool)
            {
              IsPurchasable = iprot.ReadBool();
              isset_IsPurchasable = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.String)
            {
              NotPurchasableReason = iprot.ReadString();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Bool)
            {
              IsBundle = iprot.ReadBool();
              isset_IsBundle = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.List)
            {
              {
                // Replaces any existing list rather than appending; each element is read
                // recursively, so every nested child must also carry all required fields.
                BundledProducts = new List<Product>();
                TList _list27 = iprot.ReadListBegin();
                for (int _i28 = 0; _i28 < _list27.Count; ++_i28)
                {
                  Product _elem29;
                  _elem29 = new Product();
                  _elem29.Read(iprot);
                  BundledProducts.Add(_elem29);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32)
            {
              // The integer is cast without checking that it names a defined enum member.
              Category = (ProductCategoryEnum)iprot.ReadI32();
              isset_Category = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.String)
            {
              Currency = iprot.ReadString();
              isset_Currency = true;
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32)
            {
              BundleAmount = iprot.ReadI32();
              // This flag tracks BundleAmount (field 13) despite its name.
              isset_bundleProductsAmount = true;
            }
            else
            {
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
      // The required-field checks come after ReadStructEnd so the whole struct is consumed from
      // the stream before any failure.
      if (!isset_Id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Name)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Price)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Description)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_AssetbundlePath)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_AlreadyBought)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_IsPurchasable)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_IsBundle)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Category)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_Currency)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_bundleProductsAmount)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    /// <summary>
    /// Writes fields in ID order and ends with a stop marker, reusing one TField.
    /// NotPurchasableReason and BundledProducts are written only when non-null, which matches the
    /// optional fields in Read.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      TStruct struc = new TStruct("Product");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "Id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      field.Name = "Name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
      field.Name = "Price";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Price);
      oprot.WriteFieldEnd();
      field.Name = "Description";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
      field.Name = "AssetbundlePath";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AssetbundlePath);
      oprot.WriteFieldEnd();
      field.Name = "AlreadyBought";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(AlreadyBought);
      oprot.WriteFieldEnd();
      field.Name = "IsPurchasable";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsPurchasable);
      oprot.WriteFieldEnd();
      if (NotPurchasableReason != null)
      {
        field.Name = "NotPurchasableReason";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NotPurchasableReason);
        oprot.WriteFieldEnd();
      }
      field.Name = "IsBundle";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsBundle);
      oprot.WriteFieldEnd();
      if (BundledProducts != null)
      {
        field.Name = "BundledProducts";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type and count before each child writes itself
          // recursively.
          oprot.WriteListBegin(new TList(TType.Struct, BundledProducts.Count));
          foreach (Product _iter30 in BundledProducts)
          {
            _iter30.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      field.Name = "Category";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Category);
      oprot.WriteFieldEnd();
      field.Name = "Currency";
      field.Type = TType.String;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Currency);
      oprot.WriteFieldEnd();
      field.Name = "BundleAmount";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(BundleAmount);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Value equality over all thirteen fields, with the child lists compared through
    /// TCollections.Equals instead of by reference.
    /// </summary>
    public override bool Equals(object that)
    {
      var other = that as Product;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(Id, other.Id)
      && System.Object.Equals(Name, other.Name)
      && System.Object.Equals(Price, other.Price)
      && System.Object.Equals(Description, other.Description)
      && System.Object.Equals(AssetbundlePath, other.AssetbundlePath)
      && System.Object.Equals(AlreadyBought, other.AlreadyBought)
      && System.Object.Equals(IsPurchasable, other.IsPurchasable)
      && System.Object.Equals(NotPurchasableReason, other.NotPurchasableReason)
      && System.Object.Equals(IsBundle, other.IsBundle)
      && TCollections.Equals(BundledProducts, other.BundledProducts)
      && System.Object.Equals(Category, other.Category)
      && System.Object.Equals(Currency, other.Currency)
      && System.Object.Equals(BundleAmount, other.BundleAmount);
    }

    /// <summary>
    /// Each step multiplies by 397 and XORs in the next field's hash, with nulls counting as 0; for
    /// example, after Id the value is h(Id), and after Name it is h(Id)*397 ^ h(Name). unchecked
    /// lets the products wrap on overflow instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
      int hashcode = 0;
      unchecked
      {
        hashcode = (hashcode * 397) ^ ((Id == null) ? 0 : Id.GetHashCode());
        hashcode = (hashcode * 397) ^ ((Name == null) ? 0 : Name.GetHashCode());
        hashcode = (hashcode * 397) ^ ((Price == null) ? 0 : Price.GetHashCode());
        hashcode = (hashcode * 397) ^ ((Description == null) ? 0 : Description.GetHashCode());
        hashcode = (hashcode * 397) ^ ((AssetbundlePath == null) ? 0 : AssetbundlePath.GetHashCode());
        hashcode = (hashcode * 397) ^ (AlreadyBought.GetHashCode());
        hashcode = (hashcode * 397) ^ (IsPurchasable.GetHashCode());
        hashcode = (hashcode * 397) ^ ((NotPurchasableReason == null) ? 0 : NotPurchasableReason.GetHashCode());
        hashcode = (hashcode * 397) ^ (IsBundle.GetHashCode());
        hashcode = (hashcode * 397) ^ ((BundledProducts == null) ? 0 : TCollections.GetHashCode(BundledProducts));
        hashcode = (hashcode * 397) ^ (Category.GetHashCode());
        hashcode = (hashcode * 397) ^ ((Currency == null) ? 0 : Currency.GetHashCode());
        hashcode = (hashcode * 397) ^ (BundleAmount.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Optional fields appear only when non-null, mirroring Write.
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Product(");
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", Name: ");
      __sb.Append(Name);
      __sb.Append(", Price: ");
      __sb.Append(Price);
      __sb.Append(", Description: ");
      __sb.Append(Description);
      __sb.Append(", AssetbundlePath: ");
      __sb.Append(AssetbundlePath);
      __sb.Append(", AlreadyBought: ");
      __sb.Append(AlreadyBought);
      __sb.Append(", IsPurchasable: ");
      __sb.Append(IsPurchasable);
      if (NotPurchasableReason != null)
      {
        __sb.Append(", NotPurchasableReason: ");
        __sb.Append(NotPurchasableReason);
      }
      __sb.Append(", IsBundle: ");
      __sb.Append(IsBundle);
      if (BundledProducts != null)
      {
        __sb.Append(", BundledProducts: ");
        __sb.Append(BundledProducts);
      }
      __sb.Append(", Category: ");
      __sb.Append(Category);
      __sb.Append(", Currency: ");
      __sb.Append(Currency);
      __sb.Append(", BundleAmount: ");
      __sb.Append(BundleAmount);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
