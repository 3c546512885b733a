/*
 * Holds the almanac's categories and version, finds categories by game and entries by id, and
 * writes both fields in the Thrift struct format. Read insists on the categories and throws
 * without them, while a missing version leaves Version as it was, 0 on a new object. Equals and
 * GetHashCode compare the same two fields, so two almanacs with equal categories and the same
 * version count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Common.GameLogic.Model;

namespace Common.PlayerAccount.Almanac
{
    /// <summary>
    /// The almanac as the server sends it (SendGetAlmanacData): its categories with their entries, and the version
    /// they have; kept on this machine by CommonCyrevioSerializer.SaveAlmanac.
    /// </summary>
    [System.Serializable]
    public class Almanac : TAbstractBase, TBase
    {
        public List<Category> Categories;
        public int Version;

        /// <summary>The categories shown for a game (a category without game types is Cyrevio's).</summary>
        public List<Category> GetCategories(GameType gameType)
        {
            // A category with null or empty GameTypes matches only GameType.Cyrevio; any other
            // category matches when its list contains the requested game type.
            return Categories.FindAll(c => c.GameTypes == null || c.GameTypes.Count == 0 ? gameType == GameType.Cyrevio : c.GameTypes.Contains(gameType));
        }

        public Entry GetEntryByID(string id)
        {
            // Categories are searched in order and the first hit wins, so an id repeated in a
            // later category is never returned; Categories must be non-null here.
            foreach (Category category in Categories)
            {
                Entry entry = category.Entries.Find(e => e.Id == id);
                if (entry != null)
                    return entry;
            }
            return null;
        }

public Almanac() {
}

public Almanac(List<Category> Categories, int Version) : this() {
  this.Categories = Categories;
  this.Version = Version;
}

public void Read (TProtocol iprot)
{
  TField field;
  iprot.ReadStructBegin();
  // Categories is the only required field; this flag records whether it arrived as a list.
  bool isset_Categories = false;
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
            // A new list replaces the old one, so a repeated field 1 overwrites rather than
            // appends.
            Categories = new List<Category>();
            TList _list0 = iprot.ReadListBegin();
            for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
            {
              Category _elem2;
              _elem2 = new Category();
              _elem2.Read(iprot);
              Categories.Add(_elem2);
            }
            iprot.ReadListEnd();
          }
          isset_Categories = true;
        } else { 
          // A field 1 of the wrong type is skipped and leaves isset_Categories false, so Read
          // throws once the struct ends.
          TProtocolUtil.Skip(iprot, field.Type);
        }
        break;
      case 2:
        if (field.Type == TType.I32) {
          // Version is set only when field 2 arrives as an i32; otherwise the value held before
          // the read stays.
          Version = iprot.ReadI32();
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
  // Thrown after the whole struct has been consumed, so the stream position is already past it.
  if (!isset_Categories)
    throw new TProtocolException(TProtocolException.INVALID_DATA);
}

/// <summary>
/// Writes both fields every time in id order; Categories must be non-null, since its Count is read
/// for the list header.
/// </summary>
public void Write(TProtocol oprot) {
  TStruct struc = new TStruct("Almanac");
  oprot.WriteStructBegin(struc);
  TField field = new TField();
  field.Name = "Categories";
  field.Type = TType.List;
  field.ID = 1;
  oprot.WriteFieldBegin(field);
  {
    oprot.WriteListBegin(new TList(TType.Struct, Categories.Count));
    foreach (Category _iter3 in Categories)
    {
      _iter3.Write(oprot);
    }
    oprot.WriteListEnd();
  }
  oprot.WriteFieldEnd();
  field.Name = "Version";
  field.Type = TType.I32;
  field.ID = 2;
  oprot.WriteFieldBegin(field);
  oprot.WriteI32(Version);
  oprot.WriteFieldEnd();
  oprot.WriteFieldStop();
  oprot.WriteStructEnd();
}

/// <summary>
/// Lists compare element by element through TCollections, and the version by value.
/// </summary>
public override bool Equals(object that) {
  var other = that as Almanac;
  if (other == null) return false;
  if (ReferenceEquals(this, other)) return true;
  return 
    TCollections.Equals(Categories, other.Categories) && 
    System.Object.Equals(Version, other.Version);
}

/// <summary>
/// Starting from 0, the first step reduces to the categories' hash; the second multiplies by 397
/// and mixes in the version, with unchecked letting overflow wrap.
/// </summary>
public override int GetHashCode() {
  int hashcode = 0;
  unchecked {
    hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Categories);
    hashcode = (hashcode * 397) ^ (Version.GetHashCode());
  }
  return hashcode;
}

/// <summary>
/// With three categories and version 3, the output reads "Almanac(, Categories: " followed by the
/// list type's name, then ", Version: 3)".
/// </summary>
public override string ToString() {
  var __sb = new StringBuilder("Almanac(");
  __sb.Append(", Categories: ");
  __sb.Append(Categories);
  __sb.Append(", Version: ");
  __sb.Append(Version);
  __sb.Append(")");
  return __sb.ToString();
}

    }
}
