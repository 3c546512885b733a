/*
 * Describes one almanac category: a name, its entries and the game types it applies to.
 * CreateFromJson builds a list of categories from GameSparks data, handing each category's entries
 * to Entry.CreateFromJsonList, while Read and Write encode the same fields in Thrift protocol form
 * using field ids 1 (Name), 2 (Entries) and 4 (GameTypes). Copy and CopyMeasured clone through the
 * Thrift serializer utility, and Equals, GetHashCode and ToString work on these three fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using GameSparks.Core;
using Common.GameLogic.Model;

namespace Common.PlayerAccount.Almanac
{
    [System.Serializable]
    public class Category : TAbstractBase, TBase
    {
        public string Name;
        public int Index { get; set; }

        public List<Entry> Entries;
        public List<GameType> GameTypes;

        /// <summary>
        /// Reads the list under key (default "almanac"); each element becomes one category, and a
        /// missing name becomes an empty string.
        /// </summary>
        public static List<Category> CreateFromJson(GSData data, string key = "almanac")
        {
            List<Category> categories = new List<Category>();

            List<GSData> almanac = data.GetGSDataList(key);
            int index = 0;
            foreach (GSData category in almanac)
            {
                Category c = new Category();
                c.Name = category.GetString("category");
                if (c.Name == null) c.Name = string.Empty;
                // The running counter is passed by ref to Entry.CreateFromJsonList together with
                // each category's entries.
                index++;

                c.GameTypes = new List<GameType>();
                if(category.ContainsKey("gameTypes"))
                {
                    // Names are parsed with Enum.Parse, so an unknown game type name throws
                    // ArgumentException and no list is returned.
                    List<string> types = category.GetStringList("gameTypes");
                    foreach(string type in types)
                    {
                        GameType t = (GameType)System.Enum.Parse(typeof(GameType), type);
                        c.GameTypes.Add(t);
                    }
                    
                }
                else
                {
                    //default when no game types are given
                    c.GameTypes.Add(Common.GameLogic.Model.GameType.Cyrevio);
                }


                List<GSData> jsonEntries = category.GetGSDataList("entries");
                c.Entries = Common.PlayerAccount.Almanac.Entry.CreateFromJsonList(jsonEntries, ref index);

                categories.Add(c);
            }

            return categories;
        }

        public bool Contains(string search)
        {
            // Null or empty search matches everything. Name and entry texts are lowercased before
            // comparing, while the search term is used as given.
            if (string.IsNullOrEmpty(search)) return true;

            if (Name.ToLower().Contains(search)) return true;

            foreach (var entry in Entries)
            {
                if (entry.Name.ToLower().Contains(search) || entry.Text.ToLower().Contains(search))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Name and GameTypes stay null; only Entries is set.
        /// </summary>
        public static Category CreateEmpty()
        {
            var category = new Category();
            category.Entries = new List<Entry>();
            return category;
        }

        public Category Copy()
        {
			return Thrift.Utilities.Serializer.Clone<Category>(this);
        }
		public Category CopyMeasured (ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<Category> (this, ref memoryConsumption);
		}

public Category() {
}

public Category(string Name, List<Entry> Entries) : this() {
  this.Name = Name;
  this.Entries = Entries;
}

/// <summary>
/// Reads fields until the Stop marker; unknown ids and fields with an unexpected type are skipped.
/// Name and Entries are required and a missing one throws INVALID_DATA after the struct is read,
/// while GameTypes is optional and its values are read as 32-bit integers cast to the enum.
/// </summary>
public void Read (TProtocol iprot)
{
  TField field;
  iprot.ReadStructBegin();
  bool isset_Name = false;
  bool isset_Entries = false;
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
          Name = iprot.ReadString();
          isset_Name = true;
        } else { 
          TProtocolUtil.Skip(iprot, field.Type);
        }
        break;
      case 2:
        if (field.Type == TType.List) {
          {
            Entries = new List<Entry>();
            TList _list0 = iprot.ReadListBegin();
            for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
            {
              Entry _elem2;
              _elem2 = new Entry();
              _elem2.Read(iprot);
              Entries.Add(_elem2);
            }
            iprot.ReadListEnd();
          }
          isset_Entries = true;
        } else { 
          TProtocolUtil.Skip(iprot, field.Type);
        }
        break;
      case 4:
        if (field.Type == TType.List) {
          {
            GameTypes = new List<GameType>();
            TList _list3 = iprot.ReadListBegin();
            for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
            {
              GameType _elem5;
              _elem5 = (GameType)iprot.ReadI32();
              GameTypes.Add(_elem5);
            }
            iprot.ReadListEnd();
          }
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
  if (!isset_Name)
    throw new TProtocolException(TProtocolException.INVALID_DATA);
  if (!isset_Entries)
    throw new TProtocolException(TProtocolException.INVALID_DATA);
}

/// <summary>
/// Name and Entries are always written, so Entries must be non-null here; GameTypes is written only
/// when set, matching Read, which treats it as optional.
/// </summary>
public void Write(TProtocol oprot) {
  TStruct struc = new TStruct("Category");
  oprot.WriteStructBegin(struc);
  TField field = new TField();
  field.Name = "Name";
  field.Type = TType.String;
  field.ID = 1;
  oprot.WriteFieldBegin(field);
  oprot.WriteString(Name);
  oprot.WriteFieldEnd();
  field.Name = "Entries";
  field.Type = TType.List;
  field.ID = 2;
  oprot.WriteFieldBegin(field);
  {
    oprot.WriteListBegin(new TList(TType.Struct, Entries.Count));
    foreach (Entry _iter6 in Entries)
    {
      _iter6.Write(oprot);
    }
    oprot.WriteListEnd();
  }
  oprot.WriteFieldEnd();
  if (GameTypes != null) {
    field.Name = "GameTypes";
    field.Type = TType.List;
    field.ID = 4;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new TList(TType.I32, GameTypes.Count));
      foreach (GameType _iter7 in GameTypes)
      {
        oprot.WriteI32((int)_iter7);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
  }
  oprot.WriteFieldStop();
  oprot.WriteStructEnd();
}

/// <summary>
/// Compares Name, Entries and GameTypes by value; Index plays no part in equality.
/// </summary>
public override bool Equals(object that) {
  var other = that as Category;
  if (other == null) return false;
  if (ReferenceEquals(this, other)) return true;
  return 
    System.Object.Equals(Name, other.Name) && 
    TCollections.Equals(Entries, other.Entries) && 
    TCollections.Equals(GameTypes, other.GameTypes);
}

/// <summary>
/// Combines the three field hashes by multiplying by 397 and XOR-ing, unchecked so overflow wraps;
/// a null GameTypes contributes 0.
/// </summary>
public override int GetHashCode() {
  int hashcode = 0;
  unchecked {
    hashcode = (hashcode * 397) ^ (Name.GetHashCode());
    hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Entries);
    hashcode = (hashcode * 397) ^ ((GameTypes == null) ? 0 : TCollections.GetHashCode(GameTypes));
  }
  return hashcode;
}

public override string ToString() {
  var __sb = new StringBuilder("Category(");
  __sb.Append(", Name: ");
  __sb.Append(Name);
  __sb.Append(", Entries: ");
  __sb.Append(Entries);
  if (GameTypes != null) {
    __sb.Append(", GameTypes: ");
    __sb.Append(GameTypes);
  }
  __sb.Append(")");
  return __sb.ToString();
}

    }
}
