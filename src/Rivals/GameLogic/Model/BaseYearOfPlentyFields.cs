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
  /// <summary>
  /// data for the year of plenty action card
  /// </summary>
  #if (!SILVERLIGHT)
  [Serializable]
  #endif
  public class BaseYearOfPlentyFields : TAbstractBase, TBase
  {
    public List<CardGridPosition> SelectedFields;

    public BaseYearOfPlentyFields() {
    }

    public BaseYearOfPlentyFields(List<CardGridPosition> selectedFields) : this() {
      this.SelectedFields = selectedFields;
    }

    public static BaseYearOfPlentyFields CreateEmpty() {
      return new BaseYearOfPlentyFields()
      {
        SelectedFields = new List<CardGridPosition>(),
      };
    }

    public BaseYearOfPlentyFields Copy() {
      return Serializer.Clone(this);
    }

    public BaseYearOfPlentyFields CopyMeasured(ref int memoryConsumption) {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_selectedFields = false;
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
                SelectedFields = new List<CardGridPosition>();
                TList _list649 = iprot.ReadListBegin();
                for( int _i650 = 0; _i650 < _list649.Count; ++_i650)
                {
                  CardGridPosition _elem651 = new CardGridPosition();
                  _elem651.Read(iprot);
                  SelectedFields.Add(_elem651);
                }
                iprot.ReadListEnd();
              }
              isset_selectedFields = true;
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
      if (!isset_selectedFields)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("BaseYearOfPlentyFields");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "selectedFields";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, SelectedFields.Count));
        foreach (CardGridPosition _iter652 in SelectedFields)
        {
          _iter652.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as BaseYearOfPlentyFields;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return TCollections.Equals(SelectedFields, other.SelectedFields);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ TCollections.GetHashCode(SelectedFields);
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("BaseYearOfPlentyFields(");
      __sb.Append(", SelectedFields: ");
      __sb.Append(SelectedFields);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
