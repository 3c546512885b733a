/*
 * Holds the state of a game action with a list of player numbers, one chosen player, two resource
 * bundles, a card owner and an optional skip flag, and moves that state to and from a Thrift
 * protocol stream. Read fills the members from field IDs 1 to 6 and throws a TProtocolException if
 * any of the five required ones is missing. Write emits the fields in ID order and adds the skip
 * flag only when it has a value. Equals, GetHashCode and ToString cover the same six fields, and
 * Copy and CopyMeasured hand the instance to Serializer.Clone.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// The fields are public and are never checked on assignment. Write and GetHashCode dereference
  /// PlayersList, PlayerResource and OponentResource, so all three must be non-null before either
  /// is called. CreateEmpty provides such an instance.
  /// </summary>
  [Serializable]
  public class ProgressCardCommercialHarbor_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// This is Thrift field 1, a list of 32-bit integers. Its order is kept through Write and Read,
    /// and Equals compares it element by element through TCollections.
    /// </summary>
    public List<int> PlayersList;

    /// <summary>
    /// This is required on read, but a value of 0 still counts as present. Write sends 0 when the
    /// field was never set.
    /// </summary>
    public int ChoosenPlayer;

    public CardBundleModel PlayerResource;

    public CardBundleModel OponentResource;

    public int CardOwner;

    /// <summary>
    /// The nullable type lets "not given" differ from false. Write and ToString leave out a null
    /// value. A stream without field 6 leaves this member as it was before Read.
    /// </summary>
    public bool? Skip;

    public ProgressCardCommercialHarbor_GameActionState()
    {
    }

    /// <summary>
    /// Skip stays null here. The list and bundles are stored as the same references, so later
    /// changes the caller makes to them show in this state.
    /// </summary>
    public ProgressCardCommercialHarbor_GameActionState(List<int> playersList, int choosenPlayer, CardBundleModel playerResource, CardBundleModel oponentResource, int cardOwner) : this()
    {
      this.PlayersList = playersList;
      this.ChoosenPlayer = choosenPlayer;
      this.PlayerResource = playerResource;
      this.OponentResource = oponentResource;
      this.CardOwner = cardOwner;
    }

    /// <summary>
    /// Gives a state that Write and GetHashCode can process at once: an empty list, two empty
    /// bundles, 0 for both integers and a null Skip.
    /// </summary>
    public static ProgressCardCommercialHarbor_GameActionState CreateEmpty()
    {
      return new ProgressCardCommercialHarbor_GameActionState
      {
        PlayersList =  new List<int>(),
        PlayerResource =  CardBundleModel.CreateEmpty(),
        OponentResource =  CardBundleModel.CreateEmpty()
      };
    }
    public ProgressCardCommercialHarbor_GameActionState Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Passes the caller's counter by reference to Serializer.Clone, so any change that call makes
    /// to it is visible to the caller after return.
    /// </summary>
    public ProgressCardCommercialHarbor_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // There is one flag per required field. A field counts only when its ID arrives with the
      // expected wire type. An ID with the wrong type is skipped and leaves its flag false, which
      // later causes the throw.
      bool isset_PlayersList = false;
      bool isset_ChoosenPlayer = false;
      bool isset_PlayerResource = false;
      bool isset_OponentResource = false;
      bool isset_CardOwner = false;
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        // Field headers are read until the Stop marker, so field order on the wire does not
        // matter. A repeated ID overwrites the value read earlier.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so reading into a reused instance never
                // appends to old contents.
                PlayersList = new List<int>();
                TList _list382 = iprot.ReadListBegin();
                for( int _i383 = 0; _i383 < _list382.Count; ++_i383)
                {
                  int _elem384;
                  _elem384 = iprot.ReadI32();
                  PlayersList.Add(_elem384);
                }
                iprot.ReadListEnd();
              }
              isset_PlayersList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ChoosenPlayer = iprot.ReadI32();
              isset_ChoosenPlayer = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              PlayerResource = new CardBundleModel();
              PlayerResource.Read(iprot);
              isset_PlayerResource = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              OponentResource = new CardBundleModel();
              OponentResource.Read(iprot);
              isset_OponentResource = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              CardOwner = iprot.ReadI32();
              isset_CardOwner = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool) {
              // This is an optional field with no flag, so its absence is not an error.
              Skip = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, so a stream carrying extra fields is still read.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
      // These checks run only after ReadStructEnd, so the whole struct is consumed before a
      // missing field is reported. Fields read so far stay set on this instance, and every failure
      // gives the same INVALID_DATA code.
      if (!isset_PlayersList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_ChoosenPlayer)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_PlayerResource)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_OponentResource)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_CardOwner)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCardCommercialHarbor_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "playersList";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header count is taken from PlayersList.Count, so the list must not change while the
        // loop writes it.
        oprot.WriteListBegin(new TList(TType.I32, PlayersList.Count));
        foreach (int _iter385 in PlayersList)
        {
          oprot.WriteI32(_iter385);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "choosenPlayer";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ChoosenPlayer);
      oprot.WriteFieldEnd();
      field.Name = "playerResource";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      PlayerResource.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "oponentResource";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      OponentResource.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "cardOwner";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(CardOwner);
      oprot.WriteFieldEnd();
      // A null Skip writes nothing. Reading the result back gives null only on a fresh instance.
      if (Skip != null) {
        field.Name = "skip";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool((bool)Skip);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardCommercialHarbor_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Object.Equals treats two nulls as equal and compares the boxed integers and the nullable
      // Skip by value.
      return TCollections.Equals(PlayersList, other.PlayersList)
        && System.Object.Equals(ChoosenPlayer, other.ChoosenPlayer)
        && System.Object.Equals(PlayerResource, other.PlayerResource)
        && System.Object.Equals(OponentResource, other.OponentResource)
        && System.Object.Equals(CardOwner, other.CardOwner)
        && System.Object.Equals(Skip, other.Skip);
    }

    public override int GetHashCode() {
      // Each step multiplies the running value by 397 and XORs in the next field, wrapping on
      // overflow in an unchecked context. For example, with list hash h and ChoosenPlayer 2, the
      // second step gives (h*397)^2, because an int's hash is its own value. A null Skip and a
      // false Skip both add 0, though Equals tells them apart.
      int hashcode = 0;
      hashcode = (hashcode * 397) ^ ( TCollections.GetHashCode(PlayersList));
      hashcode = (hashcode * 397) ^ (ChoosenPlayer.GetHashCode());
      hashcode = (hashcode * 397) ^ (PlayerResource.GetHashCode());
      hashcode = (hashcode * 397) ^ (OponentResource.GetHashCode());
      hashcode = (hashcode * 397) ^ (CardOwner.GetHashCode());
      hashcode = (hashcode * 397) ^ (Skip == null ? 0 : Skip.GetHashCode());
      return hashcode;
    }

    public override string ToString()
    {
      // Every field, the first included, is prefixed with a comma, so the text starts
      // "ProgressCardCommercialHarbor_GameActionState(, PlayersList: ".
      var __sb = new StringBuilder("ProgressCardCommercialHarbor_GameActionState(");
      __sb.Append(", PlayersList: ");
      // The list is appended through its own ToString, which for List<int> gives the type name,
      // not the elements.
      __sb.Append(PlayersList);
      __sb.Append(", ChoosenPlayer: ");
      __sb.Append(ChoosenPlayer);
      __sb.Append(", PlayerResource: ");
      __sb.Append(PlayerResource== null ? "<null>" : PlayerResource.ToString());
      __sb.Append(", OponentResource: ");
      __sb.Append(OponentResource== null ? "<null>" : OponentResource.ToString());
      __sb.Append(", CardOwner: ");
      __sb.Append(CardOwner);
      if (Skip != null) {
        __sb.Append(", Skip: ");
        __sb.Append(Skip);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
