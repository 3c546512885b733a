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
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class CommonHintCollection : TAbstractBase, TBase {

    public List<CommonHintState> Hints;

    public CommonHintCollection() {
    }

    public CommonHintCollection(List<CommonHintState> hints) : this() {
      this.Hints = hints;
    }

    public void AddNotValidInContext(CommonActionId actionId)
    {
      if (actionId.CyrevioActionId != null)
        Hints.Add(CommonHintState.CreateCyrevioHint((Cyrevio.GameLogic.Model.CyrevioGameActionId)actionId.CyrevioActionId, Cyrevio.GameLogic.Model.CyrevioHintId.NotValidInContext, HintType.ActionNotAvailable));
      else if (actionId.RivalsActionId != null)
        Hints.Add(CommonHintState.CreateRivalsHint((Rivals.GameLogic.Model.RivalsGameActionId)actionId.RivalsActionId, Rivals.GameLogic.Model.RivalsHintId.NotValidInContext, HintType.ActionNotAvailable));
    }

    public static CommonHintCollection CreateEmpty()
    {
      return new CommonHintCollection { Hints = new List<CommonHintState>() };
    }

    public CommonHintCollection Copy()
    {
      return Serializer.Clone(this);
    }

    public CommonHintCollection CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_hints = false;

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
                Hints = new List<CommonHintState>();
                TList _list10 = iprot.ReadListBegin();
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  CommonHintState _elem12 = new CommonHintState();
                  _elem12.Read(iprot);
                  Hints.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
              isset_hints = true;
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
      if (!isset_hints) {
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      }

    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CommonHintCollection");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "hints";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Hints.Count));
        foreach (CommonHintState _iter13 in Hints)
        {
          _iter13.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CommonHintCollection;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return
        TCollections.Equals(Hints, other.Hints);

    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ TCollections.GetHashCode(Hints);
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CommonHintCollection(");
      __sb.Append(", Hints: ");
      __sb.Append(Hints);
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
