/*
 * Holds one save slot's id, type, info and optional version number, and reads and writes it as a
 * Thrift struct. Read accepts fields in any order and skips unknown ones. Once the struct ends, it
 * rejects the struct if the id, type or info never arrived. Write always emits fields 1 to 3 and
 * emits field 4 only when it is set. SaveGames reads and writes a list of these entries.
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
  public class SaveGameEntry : TAbstractBase, TBase {

    public string Id;
    public SaveGameType SaveGameType;
    public SaveGameInfo SaveGameInfo;
    /// <summary>
    /// Optional: null when field 4 is absent, and then left out by Write and ToString; it hashes as
    /// 0.
    /// </summary>
    public long? VersionNumber;

    public SaveGameEntry() {
    }

    /// <summary>
    /// SaveGameType is left at its default of 0, which is LocalGame.
    /// </summary>
    public static SaveGameEntry CreateEmpty() {
      return new SaveGameEntry() { Id = string.Empty, SaveGameInfo = SaveGameInfo.CreateEmpty() };
    }

    public void Read (TProtocol iprot) {
      bool isset_id = false;
      bool isset_saveGameType = false;
      bool isset_saveGameInfo = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // A known ID with the wrong wire type is skipped like an unknown one, so its isset flag
        // stays false and the read ends in the exception below.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
              isset_id = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // Any int is cast without a check, so a value such as 7 becomes an undefined
              // SaveGameType rather than an error.
              SaveGameType = (SaveGameType)iprot.ReadI32();
              isset_saveGameType = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              SaveGameInfo = new SaveGameInfo();
              SaveGameInfo.Read(iprot);
              isset_saveGameInfo = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64) {
              VersionNumber = iprot.ReadI64();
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
      // The checks run after ReadStructEnd, so the whole struct is consumed before a missing
      // required field throws.
      if (!isset_id)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_saveGameType)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_saveGameInfo)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SaveGameEntry");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
      field.Name = "saveGameType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SaveGameType);
      oprot.WriteFieldEnd();
      field.Name = "saveGameInfo";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // SaveGameInfo must be non-null here, or the write throws a NullReferenceException partway
      // through the struct.
      SaveGameInfo.Write(oprot);
      oprot.WriteFieldEnd();
      if (VersionNumber != null) {
        field.Name = "versionNumber";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(VersionNumber.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SaveGameEntry;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return System.Object.Equals(this.Id, other.Id)
        && System.Object.Equals(this.SaveGameType, other.SaveGameType)
        && System.Object.Equals(this.SaveGameInfo, other.SaveGameInfo)
        && System.Object.Equals(this.VersionNumber, other.VersionNumber);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Id and SaveGameInfo must be non-null, as they are after CreateEmpty or a successful
        // Read, or GetHashCode throws.
        hashcode = (hashcode * 397) ^ (this.Id.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.SaveGameType.GetHashCode());
        hashcode = (hashcode * 397) ^ (this.SaveGameInfo.GetHashCode());
        hashcode = (hashcode * 397) ^ (VersionNumber == null ? 0 : VersionNumber.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SaveGameEntry(");
      // Example: with Id "a", LocalGame and an empty info, the result is "SaveGameEntry(, Id: a,
      // SaveGameType: LocalGame, SaveGameInfo: SaveGameInfo())".
      __sb.Append(", Id: ");
      __sb.Append(Id);
      __sb.Append(", SaveGameType: ");
      __sb.Append(SaveGameType);
      __sb.Append(", SaveGameInfo: ");
      __sb.Append(SaveGameInfo);
      if (VersionNumber != null) {
        __sb.Append(", VersionNumber: ");
        __sb.Append(VersionNumber);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
