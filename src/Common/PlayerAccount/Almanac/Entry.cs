/*
 * Describes one almanac entry with a headline Name, a Text body and an optional Id.
 * CreateFromJsonList maps GameSparks data into entries, and Read and Write encode them in Thrift
 * protocol form with field ids 1 (Name), 2 (Text) and 3 (Id), where only Id is optional.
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

namespace Common.PlayerAccount.Almanac
{
    [System.Serializable]
    public class Entry : TAbstractBase, TBase
    {
        public string Name;
        public string Text;
        public string Id;
        public int Index { get; set; }

        /// <summary>
        /// Maps id, headline and content for each element; a missing headline or content becomes an
        /// empty string, while a missing id stays null.
        /// </summary>
        public static List<Entry> CreateFromJsonList(List<GSData> jsonEntries, ref int index)
        {
            List<Entry> entries = new List<Entry>();
            foreach(GSData entry in jsonEntries)
            {
                Entry e = new Entry();
                e.Id = entry.GetString("id");
                e.Name = entry.GetString("headline");
                e.Text = entry.GetString("content");
                if (e.Name == null) e.Name = string.Empty;
                if (e.Text == null) e.Text = string.Empty;
                entries.Add(e);
            }
            return entries;
        }

        /// <summary>
        /// Null or empty search matches every entry; Name and Text are lowercased before comparing,
        /// the search term is not.
        /// </summary>
        public bool ContainsSearchString(string search)
        {
            if (string.IsNullOrEmpty(search)) return true;

            return Name.ToLower().Contains(search) || Text.ToLower().Contains(search);
        }

        /// <summary>
        /// Name, Text and Id are all left null.
        /// </summary>
        public static Entry CreateEmpty()
		{
            Entry entry = new Entry();

		    return entry;
		}

		public Entry Copy()
		{
            return Thrift.Utilities.Serializer.Clone<Entry>(this);
		}
		public Entry CopyMeasured (ref int memoryConsumption)
		{
			return Thrift.Utilities.Serializer.Clone<Entry> (this, ref memoryConsumption);
		}

public Entry() {
}

public Entry(string Name, string Text) : this() {
  this.Name = Name;
  this.Text = Text;
}

/// <summary>
/// Loops until the Stop marker, skipping unknown ids and type mismatches; throws INVALID_DATA after
/// the struct if Name or Text never arrived.
/// </summary>
public void Read (TProtocol iprot)
{
  TField field;
  iprot.ReadStructBegin();
  bool isset_Name = false;
  bool isset_Text = false;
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
        if (field.Type == TType.String) {
          Text = iprot.ReadString();
          isset_Text = true;
        } else { 
          TProtocolUtil.Skip(iprot, field.Type);
        }
        break;
      case 3:
        if (field.Type == TType.String) {
          Id = iprot.ReadString();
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
  if (!isset_Text)
    throw new TProtocolException(TProtocolException.INVALID_DATA);
}

/// <summary>
/// Id is written only when non-null, so an entry without one reads back with Id null.
/// </summary>
public void Write(TProtocol oprot) {
  TStruct struc = new TStruct("Entry");
  oprot.WriteStructBegin(struc);
  TField field = new TField();
  field.Name = "Name";
  field.Type = TType.String;
  field.ID = 1;
  oprot.WriteFieldBegin(field);
  oprot.WriteString(Name);
  oprot.WriteFieldEnd();
  field.Name = "Text";
  field.Type = TType.String;
  field.ID = 2;
  oprot.WriteFieldBegin(field);
  oprot.WriteString(Text);
  oprot.WriteFieldEnd();
  if (Id != null) {
    field.Name = "Id";
    field.Type = TType.String;
    field.ID = 3;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(Id);
    oprot.WriteFieldEnd();
  }
  oprot.WriteFieldStop();
  oprot.WriteStructEnd();
}

/// <summary>
/// Two entries are equal when Name, Text and Id match; Index is ignored.
/// </summary>
public override bool Equals(object that) {
  var other = that as Entry;
  if (other == null) return false;
  if (ReferenceEquals(this, other)) return true;
  return 
    System.Object.Equals(Name, other.Name) && 
    System.Object.Equals(Text, other.Text) && 
    System.Object.Equals(Id, other.Id);
}

/// <summary>
/// Same 397 multiply-and-XOR scheme as Category; a null Id adds 0.
/// </summary>
public override int GetHashCode() {
  int hashcode = 0;
  unchecked {
    hashcode = (hashcode * 397) ^ Name.GetHashCode();
    hashcode = (hashcode * 397) ^ Text.GetHashCode();
    hashcode = (hashcode * 397) ^ ((Id == null) ? 0 : Id.GetHashCode());
  }
  return hashcode;
}

public override string ToString() {
  var __sb = new StringBuilder("Entry(");
  __sb.Append(", Name: ");
  __sb.Append(Name);
  __sb.Append(", Text: ");
  __sb.Append(Text);
  if (Id != null) {
    __sb.Append(", Id: ");
    __sb.Append(Id);
  }
  __sb.Append(")");
  return __sb.ToString();
}

    }
}
