/*
 * Carries a list of player ints and an optional chosen one, serialized with Thrift. PlayersList is
 * required: Write always emits it as field 1, and Read throws if it is absent or not a list.
 * SelectedPlayer is nullable: Write emits field 2 only when it has a value, and Read raises no
 * error when field 2 is missing. Equals and GetHashCode compare the list through TCollections,
 * together with the selection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  [Serializable]
  public class SelectPlayer_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// Required on the wire. CreateEmpty sets it to an empty list, while the parameterless
    /// constructor leaves it null.
    /// </summary>
    public List<int> PlayersList;
    /// <summary>
    /// Null means no selection, and Write then omits field 2.
    /// </summary>
    public int? SelectedPlayer;

    public SelectPlayer_GameActionState() {
    }

    /// <summary>
    /// Stores the given list reference as it is and leaves SelectedPlayer null.
    /// </summary>
    public SelectPlayer_GameActionState(List<int> playersList) : this() {
      this.PlayersList = playersList;
    }

    public static SelectPlayer_GameActionState CreateEmpty() {
      SelectPlayer_GameActionState ret = new SelectPlayer_GameActionState();
      ret.PlayersList = new List<int>();
      return ret;
    }

    public SelectPlayer_GameActionState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }

    public SelectPlayer_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_playersList = false;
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
                // A new list replaces any earlier one, so elements never append to previous
                // contents.
                PlayersList = new List<int>();
                TList _list1 = iprot.ReadListBegin();
                // Reads exactly the element count announced in the list header.
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  int _elem1;
                  _elem1 = iprot.ReadI32();
                  PlayersList.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
              isset_playersList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // Has no isset flag, so a missing field 2 is not an error and SelectedPlayer keeps
              // whatever value it had before Read.
              SelectedPlayer = iprot.ReadI32();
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
      // Only the list is mandatory. Example: a struct holding just field 2 = 3 throws here, even
      // though SelectedPlayer was already set to 3.
      if (!isset_playersList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SelectPlayer_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "playersList";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header carries element type I32 and the count, so Read knows how many ints follow.
        oprot.WriteListBegin(new TList(TType.I32, PlayersList.Count));
        foreach (int _iter2 in PlayersList)
        {
          oprot.WriteI32(_iter2);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      if (SelectedPlayer != null) {
        field.Name = "selectedPlayer";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SelectedPlayer.Value);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SelectPlayer_GameActionState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(PlayersList, other.PlayersList)
        && System.Object.Equals(SelectedPlayer, other.SelectedPlayer);
    }

    /// <summary>
    /// A null list or null selection contributes 0 at its step of the 397 multiply-XOR fold.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (PlayersList == null ? 0 : TCollections.GetHashCode(PlayersList));
        hashcode = (hashcode * 397) ^ (SelectedPlayer == null ? 0 : SelectedPlayer.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("SelectPlayer_GameActionState(");
      __sb.Append(", PlayersList: ");
      __sb.Append(PlayersList);
      __sb.Append(", SelectedPlayer: ");
      __sb.Append(SelectedPlayer);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
