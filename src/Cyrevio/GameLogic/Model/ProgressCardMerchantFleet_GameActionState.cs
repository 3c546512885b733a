/*
 * Holds one selected resource bundle as a game action state and carries it through a Thrift
 * protocol stream as field 1, a struct. Read throws a TProtocolException if that field is absent
 * or arrives with another wire type. Write expects the bundle to be non-null. Equality and hashing
 * depend on the bundle alone.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class ProgressCardMerchantFleet_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// This field is required. Equals and ToString cope with null, but Write and GetHashCode do
    /// not.
    /// </summary>
    public CardBundleModel SelectedResource;

    public ProgressCardMerchantFleet_GameActionState()
    {
    }

    /// <summary>
    /// The bundle is kept as the same reference, so later changes to it by the caller show in this
    /// state.
    /// </summary>
    public ProgressCardMerchantFleet_GameActionState(CardBundleModel selectedResource) : this()
    {
      this.SelectedResource = selectedResource;
    }

    /// <summary>
    /// An empty bundle keeps the state writable and hashable right away.
    /// </summary>
    public static ProgressCardMerchantFleet_GameActionState CreateEmpty()
    {
      return new ProgressCardMerchantFleet_GameActionState
      {
        SelectedResource =  CardBundleModel.CreateEmpty()
      };
    }
    public ProgressCardMerchantFleet_GameActionState Copy()
    {
      return Serializer.Clone(this);
    }

    public ProgressCardMerchantFleet_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_SelectedResource = false;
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
              // A new bundle is created and filled in place, replacing whatever was held before.
              SelectedResource = new CardBundleModel();
              SelectedResource.Read(iprot);
              isset_SelectedResource = true;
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
      // This is thrown only after ReadStructEnd, so the stream is fully consumed first.
      if (!isset_SelectedResource)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCardMerchantFleet_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "selectedResource";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      SelectedResource.Write(oprot);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardMerchantFleet_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return System.Object.Equals(SelectedResource, other.SelectedResource);
    }

    public override int GetHashCode() {
      int hashcode = 0;
      // The result equals the bundle's own hash, since 0*397 is 0 and XOR with 0 changes nothing.
      hashcode = (hashcode * 397) ^ (SelectedResource.GetHashCode());
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ProgressCardMerchantFleet_GameActionState(");
      __sb.Append(", SelectedResource: ");
      // The text starts "ProgressCardMerchantFleet_GameActionState(, SelectedResource: " and shows
      // "<null>" for a missing bundle.
      __sb.Append(SelectedResource== null ? "<null>" : SelectedResource.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
