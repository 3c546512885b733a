/*
 * Holds the list of save game entries and reads and writes it as a Thrift struct whose single
 * required field 1 is a list of SaveGameEntry structs. Each entry reads and writes itself, so an
 * entry that lacks a required field makes the whole read throw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.Filesystem.Model
{
  [Serializable]
  public class SaveGames : TAbstractBase, TBase {

    public List<SaveGameEntry> SaveGameEntries;

    public SaveGames() {
    }

    /// <summary>
    /// Starts with an empty list, which is written as a zero-length list and read back as an empty
    /// list.
    /// </summary>
    public static SaveGames CreateEmpty() {
      return new SaveGames() { SaveGameEntries = new List<SaveGameEntry>() };
    }

    public void Read (TProtocol iprot) {
      bool isset_saveGameEntries = false;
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
                // Each read of field 1 makes a new list, so entries read earlier are replaced
                // rather than appended to.
                SaveGameEntries = new List<SaveGameEntry>();
                TList _list = iprot.ReadListBegin();
                for( int _i = 0; _i < _list.Count; ++_i)
                {
                  SaveGameEntry _elem = new SaveGameEntry();
                  _elem.Read(iprot);
                  SaveGameEntries.Add(_elem);
                }
                iprot.ReadListEnd();
              }
              isset_saveGameEntries = true;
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
      // A struct without field 1, or with field 1 of another wire type, throws here instead of
      // leaving SaveGameEntries null.
      if (!isset_saveGameEntries)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SaveGames");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "saveGameEntries";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // SaveGameEntries must be non-null. The count is written first so that a reader knows how
        // many entries follow.
        oprot.WriteListBegin(new TList(TType.Struct, SaveGameEntries.Count));
        foreach (SaveGameEntry _iter in SaveGameEntries) {
          _iter.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SaveGames;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(this.SaveGameEntries, other.SaveGameEntries);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // A null list adds 0 here, unlike SaveGameEntry's hash, which needs its members set.
        hashcode = (hashcode * 397) ^ (SaveGameEntries == null ? 0 : TCollections.GetHashCode(this.SaveGameEntries));
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SaveGames(");
      __sb.Append(", SaveGameEntries: ");
      // A List's ToString prints its type name, not its entries.
      __sb.Append(SaveGameEntries);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
