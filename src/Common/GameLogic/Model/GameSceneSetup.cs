/*
 * Wraps one optional nested SceneLightSetup, BoardLight, as a Thrift struct with no required
 * fields. Read creates and fills a new BoardLight only when field 1 arrives as a struct, Write
 * leaves the field out while it is null, and Equals and GetHashCode pass through to the nested
 * object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Common.GameLogic.Model
{
  [Serializable]
  public class GameSceneSetup : TAbstractBase, TBase {

    public SceneLightSetup BoardLight;

    public GameSceneSetup() {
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
            if (field.Type == TType.Struct) {
              // Each field 1 gets a fresh instance, which replaces any earlier value, and the
              // nested Read consumes the whole inner struct.
              BoardLight = new SceneLightSetup();
              BoardLight.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // There is no required check, so a struct without field 1 leaves BoardLight as it was,
          // which is null on a new object.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("GameSceneSetup");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Omitting a null BoardLight lets a write and read round trip keep it null.
      if (BoardLight != null) {
        field.Name = "boardLight";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        BoardLight.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as GameSceneSetup;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // object.Equals treats two null lights as equal and otherwise uses SceneLightSetup.Equals.
      return System.Object.Equals(this.BoardLight, other.BoardLight);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (BoardLight == null ? 0 : BoardLight.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GameSceneSetup(");
      if (BoardLight != null) {
        __sb.Append(", BoardLight: ");
        __sb.Append(BoardLight);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
