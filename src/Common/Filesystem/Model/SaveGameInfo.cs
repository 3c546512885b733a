/*
 * Holds three optional 64-bit values (a creation date, a save date and a play time) and reads and
 * writes them as a Thrift struct with field IDs 1 to 3. Read leaves a missing field null and Write
 * leaves a null field out, so a null value round-trips unchanged. SaveGameEntry holds one of these
 * as its required field 3.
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
  public class SaveGameInfo : TAbstractBase, TBase {

    public long? CreateDate;
    public long? SaveDate;
    public long? PlayTime;

    public SaveGameInfo() {
    }

    /// <summary>
    /// All three values stay null, so an empty info writes a struct that holds only the stop
    /// marker.
    /// </summary>
    public static SaveGameInfo CreateEmpty() {
      return new SaveGameInfo() {};
    }

    public void Read (TProtocol iprot) {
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
            // A field whose wire type is not I64 is skipped, and its value stays as it was.
            if (field.Type == TType.I64) {
              CreateDate = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              SaveDate = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              PlayTime = iprot.ReadI64();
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
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SaveGameInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // One TField object is reused for every field; only its name, type and ID change between
      // writes.
      if (CreateDate != null) {
        field.Name = "createDate";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(CreateDate.Value);
        oprot.WriteFieldEnd();
      }
      if (SaveDate != null) {
        field.Name = "saveDate";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(SaveDate.Value);
        oprot.WriteFieldEnd();
      }
      if (PlayTime != null) {
        field.Name = "playTime";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayTime.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SaveGameInfo;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // object.Equals on the nullable longs counts two nulls as equal, and a null compared with a
      // value as different.
      return System.Object.Equals(this.CreateDate, other.CreateDate)
        && System.Object.Equals(this.SaveDate, other.SaveDate)
        && System.Object.Equals(this.PlayTime, other.PlayTime);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each null adds 0 before the next multiplication by 397. With only PlayTime = 5 set, the
        // result is ((0*397^0)*397^0)*397^5 = 5.
        hashcode = (hashcode * 397) ^ (CreateDate == null ? 0 : CreateDate.GetHashCode());
        hashcode = (hashcode * 397) ^ (SaveDate == null ? 0 : SaveDate.GetHashCode());
        hashcode = (hashcode * 397) ^ (PlayTime == null ? 0 : PlayTime.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("SaveGameInfo(");
      // Example: with only SaveDate = 42 set, the result is "SaveGameInfo(, SaveDate: 42)"; with
      // no value set, it is "SaveGameInfo()".
      if (CreateDate != null) {
        __sb.Append(", CreateDate: ");
        __sb.Append(CreateDate);
      }
      if (SaveDate != null) {
        __sb.Append(", SaveDate: ");
        __sb.Append(SaveDate);
      }
      if (PlayTime != null) {
        __sb.Append(", PlayTime: ");
        __sb.Append(PlayTime);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
