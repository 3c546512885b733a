/*
 * Holds one game-log entry and converts it to and from a Thrift protocol stream. The entry is made
 * of a played card, resources taken per card grid position, and discarded hand cards. Read and
 * Write use the same field IDs 1 to 3 and the same wire types, so Read puts a value written by
 * Write back into the same fields. All three fields are optional: Write leaves out a null one, and
 * Read leaves a field untouched when its ID never appears. Equals and GetHashCode cover the same
 * three fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Collections;
using Thrift.Protocol;
using Rivals.GameLogic.Model;

namespace Rivals.GameLogic.Model{
[System.Serializable]
public class BaseGamelogData : Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// Field 1 in the stream; null means no card was recorded, and Write then leaves the field out.
  /// </summary>
  public RivalsGameCardState PlayedCard;
  /// <summary>
  /// Field 2 is written as a Thrift map from struct keys to I32 values; key lookups rely on
  /// CardGridPosition's own equality and hash.
  /// </summary>
  public Dictionary<CardGridPosition, int> RobbedResources;
  public List<RivalsGameCardState> DiscardedHandCards;

  public BaseGamelogData() {
  }

  /// <summary>
  /// Returns an instance with every field null, so writing it produces only the stop marker and the
  /// struct end.
  /// </summary>
  public static BaseGamelogData CreateEmpty()
  {
    BaseGamelogData ret = new BaseGamelogData();
    return ret;
  }

  public BaseGamelogData Copy()
  {
    return Thrift.Utilities.Serializer.Clone(this);
  }

  /// <summary>
  /// Works like Copy but passes memoryConsumption by reference to the cloning call, so that call
  /// can update the caller's counter.
  /// </summary>
  public BaseGamelogData CopyMeasured(ref int memoryConsumption)
  {
    return Thrift.Utilities.Serializer.Clone(this,ref memoryConsumption);
  }

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    // Fields may arrive in any order; the loop runs until the protocol reports a Stop field.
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
            PlayedCard = new RivalsGameCardState();
            PlayedCard.Read(iprot);
          } else { 
            // A field whose wire type does not match is skipped whole, which keeps the reader
            // aligned with the next field header.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Map) {
            {
              // A fresh dictionary replaces any earlier value. A key repeated in the stream
              // overwrites the earlier entry through the indexer, so two entries for one position
              // keep the second count.
              RobbedResources = new Dictionary<CardGridPosition, int>();
              Thrift.Protocol.TMap _map0 = iprot.ReadMapBegin();
              for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
              {
                CardGridPosition _key2;
                int _val3;
                _key2 = new CardGridPosition();
                _key2.Read(iprot);
                _val3 = iprot.ReadI32();
                RobbedResources[_key2] = _val3;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              DiscardedHandCards = new List<RivalsGameCardState>();
              Thrift.Protocol.TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                RivalsGameCardState _elem6;
                _elem6 = new RivalsGameCardState();
                _elem6.Read(iprot);
                DiscardedHandCards.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown field IDs are skipped, so data carrying extra fields still reads.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(Thrift.Protocol.TProtocol oprot) {
    TStruct struc = new TStruct("BaseGamelogData");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field, so Name, Type and ID must all be reset before each
    // WriteFieldBegin.
    TField field = new TField();
    if (PlayedCard != null) {
      field.Name = "playedCard";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      PlayedCard.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (RobbedResources != null) {
      field.Name = "robbedResources";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The map header declares the element count up front, so the dictionary must not change
        // while it is being written.
        oprot.WriteMapBegin(new Thrift.Protocol.TMap(TType.Struct, TType.I32, RobbedResources.Count));
        foreach (CardGridPosition _iter7 in RobbedResources.Keys)
        {
          _iter7.Write(oprot);
          oprot.WriteI32(RobbedResources[_iter7]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (DiscardedHandCards != null) {
      field.Name = "discardedHandCards";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new Thrift.Protocol.TList(TType.Struct, DiscardedHandCards.Count));
        foreach (RivalsGameCardState _iter8 in DiscardedHandCards)
        {
          _iter8.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends Read's field loop on the receiving side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as BaseGamelogData;
    if (other == null)
      return false;
    if (ReferenceEquals(this, other))
      return true;
    // TCollections.Equals compares the collections by content, so two separately read instances
    // with the same data are equal.
    return System.Object.Equals(PlayedCard, other.PlayedCard)
      && TCollections.Equals(RobbedResources, other.RobbedResources)
      && TCollections.Equals(DiscardedHandCards, other.DiscardedHandCards);
  }

  public override int GetHashCode() {
    int hashcode = 0;
    // unchecked lets the multiply-by-397 wrap on overflow instead of throwing; a null field
    // contributes 0.
    unchecked {
      hashcode = (hashcode * 397) ^ (PlayedCard == null ? 0 : PlayedCard.GetHashCode());
      hashcode = (hashcode * 397) ^ (RobbedResources == null ? 0 : TCollections.GetHashCode(RobbedResources));
      hashcode = (hashcode * 397) ^ (DiscardedHandCards == null ? 0 : TCollections.GetHashCode(DiscardedHandCards));
    }
    return hashcode;
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BaseGamelogData(");
    if (PlayedCard != null){
      __sb.Append(", PlayedCard: ");
      __sb.Append(PlayedCard);
    }
    if (RobbedResources != null){
      __sb.Append(", RobbedResources: ");
      __sb.Append(RobbedResources);
    }
    if (DiscardedHandCards != null){
      __sb.Append(", DiscardedHandCards: ");
      __sb.Append(DiscardedHandCards);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
