using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Rivals.GameLogic.Model
{
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class EOGActionCardMerchantState : TAbstractBase, TBase
  {
    public Dictionary<RivalsCardAttribute, int> ListGainResources;

    public Dictionary<RivalsCardAttribute, int> ListPayResources;

    public EOGActionCardMerchantState() {
    }

    public static EOGActionCardMerchantState CreateEmpty() {
      var ret = new EOGActionCardMerchantState();

      return ret;
    }

    public EOGActionCardMerchantState Copy() {
      return Serializer.Clone(this);
    }

    public EOGActionCardMerchantState CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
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
            if (field.Type == TType.Map) {
              {
                ListGainResources = new Dictionary<RivalsCardAttribute, int>();
                TMap _map412 = iprot.ReadMapBegin();
                for( int _i413 = 0; _i413 < _map412.Count; ++_i413)
                {
                  RivalsCardAttribute _key414;
                  int _val415;
                  _key414 = (RivalsCardAttribute)iprot.ReadI32();
                  _val415 = iprot.ReadI32();
                  ListGainResources[_key414] = _val415;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                ListPayResources = new Dictionary<RivalsCardAttribute, int>();
                TMap _map416 = iprot.ReadMapBegin();
                for( int _i417 = 0; _i417 < _map416.Count; ++_i417)
                {
                  RivalsCardAttribute _key418;
                  int _val419;
                  _key418 = (RivalsCardAttribute)iprot.ReadI32();
                  _val419 = iprot.ReadI32();
                  ListPayResources[_key418] = _val419;
                }
                iprot.ReadMapEnd();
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
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("EOGActionCardMerchantState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (ListGainResources != null) {
        field.Name = "listGainResources";
        field.Type = TType.Map;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ListGainResources.Count));
          foreach (RivalsCardAttribute _iter420 in ListGainResources.Keys)
          {
            oprot.WriteI32((int)_iter420);
            oprot.WriteI32(ListGainResources[_iter420]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ListPayResources != null) {
        field.Name = "listPayResources";
        field.Type = TType.Map;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ListPayResources.Count));
          foreach (RivalsCardAttribute _iter421 in ListPayResources.Keys)
          {
            oprot.WriteI32((int)_iter421);
            oprot.WriteI32(ListPayResources[_iter421]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as EOGActionCardMerchantState;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return TCollections.Equals(ListGainResources, other.ListGainResources)
        && TCollections.Equals(ListPayResources, other.ListPayResources);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ (ListGainResources == null ? 0 : TCollections.GetHashCode(ListGainResources));
        hash = (hash * 397) ^ (ListPayResources == null ? 0 : TCollections.GetHashCode(ListPayResources));
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("EOGActionCardMerchantState(");
      bool __first = true;
      if (ListGainResources != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ListGainResources: ");
        __sb.Append(ListGainResources);
      }
      if (ListPayResources != null) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ListPayResources: ");
        __sb.Append(ListPayResources);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
