/*
 * Holds a list of Mail records together with a long counter and carries both over a Thrift
 * protocol. Read consumes fields by ID until the stop marker, decodes each list element by calling
 * Mail.Read, and rejects the struct unless both fields arrived. Write emits field 1 and then field
 * 2, handing each element to Mail.Write. Equals and GetHashCode use the same two fields, comparing
 * the list through TCollections and the counter by value, so they stay consistent with each other.
 */
using System.Collections.Generic;
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Common.Net.MailSystem
{
  [Serializable]
  public class MailsCollection : TAbstractBase, TBase
  {

    public List<Mail> MailList;

    public long MessageCountIndex;

    public MailsCollection()
    {
    }

    public MailsCollection(List<Mail> MailList, long MessageCountIndex) : this()
    {
      this.MailList = MailList;
      this.MessageCountIndex = MessageCountIndex;
    }

    public static MailsCollection CreateEmpty()
    {
      // Only the list is created, because Write reads MailList.Count and cannot run on a null
      // list; MessageCountIndex stays at its default of 0.
      return new MailsCollection{ MailList = new List<Mail>()};
    }

    public MailsCollection Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public MailsCollection CopyMeasured(ref int memoryConsumption)
    {
      // memoryConsumption is passed by reference so the clone call can update the caller's running
      // figure.
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read(TProtocol iprot)
    {
      // These flags record which required fields were seen, so the fields may arrive in any order
      // in the stream.
      bool isset_MailList = false;
      bool isset_MessageCountIndex = false;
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
                // A fresh list replaces any earlier one, so if field 1 appears twice only the
                // elements of the last occurrence are kept.
                MailList = new List<Mail>();
                TList _list10 = iprot.ReadListBegin();
                // The loop runs for the count given in the list header; each Mail.Read must
                // consume exactly one element struct to keep the reader aligned.
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  Mail _elem12;
                  _elem12 = new Mail();
                  _elem12.Read(iprot);
                  MailList.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
              isset_MailList = true;
            } else { 
              // A field with the right ID but the wrong wire type is skipped rather than misread,
              // and its flag stays false, so the check after the loop rejects the struct.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              MessageCountIndex = iprot.ReadI64();
              isset_MessageCountIndex = true;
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
      // The checks run only after ReadStructEnd, so the whole struct is consumed before a missing
      // field is reported as INVALID_DATA.
      if (!isset_MailList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_MessageCountIndex)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("MailsCollection");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "MailList";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // MailList must be non-null here, since its Count goes into the list header before the
        // elements are written.
        oprot.WriteListBegin(new TList(TType.Struct, MailList.Count));
        foreach (Mail _iter13 in MailList)
        {
          _iter13.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "MessageCountIndex";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(MessageCountIndex);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as MailsCollection;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return TCollections.Equals(MailList, other.MailList) && System.Object.Equals(MessageCountIndex, other.MessageCountIndex);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Overflow wraps inside unchecked. Example: a list hash of 5 and an index of 3 give
        // (0*397)^5 = 5, then (5*397)^3 = 1985^3 = 1986.
        hashcode = (hashcode * 397) ^ (TCollections.GetHashCode(MailList));
        hashcode = (hashcode * 397) ^ (MessageCountIndex.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString()
    {
      StringBuilder __sb = new StringBuilder("MailsCollection(");
      __sb.Append(", MailList: ");
      // Append(object) uses the list's own ToString, which for List gives its type name rather
      // than the mails it holds.
      __sb.Append(MailList);
      __sb.Append(", MessageCountIndex: ");
      __sb.Append(MessageCountIndex);
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
