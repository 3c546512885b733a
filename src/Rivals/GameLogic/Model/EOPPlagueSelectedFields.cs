/*
 * Wraps one optional list of CardGridPosition for Thrift transport. Read fills the list from field
 * ID 1 and skips anything else, and Write emits the list only when it is non-null. Because no
 * field is required, an empty struct reads without error and leaves SelectedFields as it was. Copy
 * and CopyMeasured delegate to Thrift.Utilities.Serializer.Clone, and Equals and GetHashCode
 * compare the list by content.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class EOPPlagueSelectedFields : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Null means the field is absent. An empty list is a separate state that is still serialized,
  /// with count 0.
  /// </summary>
  public List<CardGridPosition> SelectedFields;

  /// <summary>
  /// Leaves SelectedFields null; CreateEmpty gives an empty list instead.
  /// </summary>
  public EOPPlagueSelectedFields() {
  }

  public static EOPPlagueSelectedFields CreateEmpty()
  {
    EOPPlagueSelectedFields ret = new EOPPlagueSelectedFields();
    ret.SelectedFields = new List<CardGridPosition>();
    return ret;
  }

  public EOPPlagueSelectedFields Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  /// <summary>
  /// Same clone helper as Copy, with memoryConsumption passed through by ref.
  /// </summary>
  public EOPPlagueSelectedFields CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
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
          if (field.Type == TType.List) {
            {
              // Allocated fresh on each read, so entries on a reused object are discarded.
              SelectedFields = new List<CardGridPosition>();
              Thrift.Protocol.TList _list0 = iprot.ReadListBegin();
              for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
              {
                CardGridPosition _elem2;
                _elem2 = new CardGridPosition();
                _elem2.Read(iprot);
                SelectedFields.Add(_elem2);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Any ID other than 1, or ID 1 carrying a non-list type, is skipped without error.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("EOPPlagueSelectedFields");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Skipping the whole field when the list is null is what lets Read leave SelectedFields
    // untouched on the other side.
    if (SelectedFields != null) {
      field.Name = "selectedFields";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, SelectedFields.Count));
        foreach (CardGridPosition _iter3 in SelectedFields)
        {
          _iter3.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as EOPPlagueSelectedFields;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    return TCollections.Equals(SelectedFields, other.SelectedFields);
  }

  /// <summary>
  /// With a single field the result is just the list's TCollections hash, since 0*397 XOR h is h. A
  /// null list hashes to 0.
  /// </summary>
  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ (SelectedFields == null ? 0 : TCollections.GetHashCode(SelectedFields));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EOPPlagueSelectedFields(");
    if (SelectedFields != null){
      __sb.Append(", SelectedFields: ");
      __sb.Append(SelectedFields);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
