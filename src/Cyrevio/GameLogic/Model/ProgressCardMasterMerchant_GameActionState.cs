/*
 * Carries a game action state made of a count of resources to choose, a list of player numbers, a
 * resource bundle per player keyed by number, a chosen bundle and a selected player. It serializes
 * this state through a Thrift protocol stream. Read maps field IDs 1 to 5 onto these members and
 * throws a TProtocolException unless all five arrived with the expected wire types. Write always
 * emits all five in ID order. Equals, GetHashCode and ToString use the same five fields, and Copy
 * and CopyMeasured delegate to Serializer.Clone.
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
  /// Write and GetHashCode dereference PlayersList, PlayersResources and ChosenResources without
  /// checks, so all three must be non-null before either is called. CreateEmpty sets them.
  /// </summary>
  [Serializable]
  public class ProgressCardMasterMerchant_GameActionState : TAbstractBase, TBase
  {
    /// <summary>
    /// This is field 1, a plain 32-bit integer. Write sends 0 when it was never set, and Read still
    /// counts that 0 as present.
    /// </summary>
    public int ResourcesToChoose;

    /// <summary>
    /// This is field 2, and its order is kept on the wire. Nothing here ties these numbers to the
    /// keys of PlayersResources.
    /// </summary>
    public List<int> PlayersList;

    /// <summary>
    /// This is field 3, a map of 32-bit keys to bundle structs. Every value must be non-null for
    /// Write.
    /// </summary>
    public Dictionary<int, CardBundleModel> PlayersResources;

    public CardBundleModel ChosenResources;

    public int SelectedPlayer;

    public ProgressCardMasterMerchant_GameActionState()
    {
    }

    /// <summary>
    /// The list, map and bundle are stored as the same references, so later changes the caller
    /// makes to them show in this state.
    /// </summary>
    public ProgressCardMasterMerchant_GameActionState(int resourcesToChoose, List<int> playersList, Dictionary<int, CardBundleModel> playersResources, CardBundleModel chosenResources, int selectedPlayer) : this()
    {
      this.ResourcesToChoose = resourcesToChoose;
      this.PlayersList = playersList;
      this.PlayersResources = playersResources;
      this.ChosenResources = chosenResources;
      this.SelectedPlayer = selectedPlayer;
    }

    /// <summary>
    /// Both integers stay 0, and the collections and the chosen bundle are empty rather than null,
    /// so the result is ready for Write.
    /// </summary>
    public static ProgressCardMasterMerchant_GameActionState CreateEmpty()
    {
      return new ProgressCardMasterMerchant_GameActionState
      {
        PlayersList =  new List<int>(),
        PlayersResources =  new Dictionary<int, CardBundleModel>(),
        ChosenResources =  CardBundleModel.CreateEmpty()
      };
    }
    public ProgressCardMasterMerchant_GameActionState Copy()
    {
      return Serializer.Clone(this);
    }

    /// <summary>
    /// Passes the caller's counter by reference to Serializer.Clone, so any change that call makes
    /// to it is visible afterwards.
    /// </summary>
    public ProgressCardMasterMerchant_GameActionState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      // A flag is set only when its ID arrives with the expected wire type. A field sent with
      // another type is skipped and leaves its flag false.
      bool isset_ResourcesToChoose = false;
      bool isset_PlayersList = false;
      bool isset_PlayersResources = false;
      bool isset_ChosenResources = false;
      bool isset_SelectedPlayer = false;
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
            if (field.Type == TType.I32) {
              ResourcesToChoose = iprot.ReadI32();
              isset_ResourcesToChoose = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier value, so a repeated field 2 keeps only its last
                // occurrence.
                PlayersList = new List<int>();
                TList _list389 = iprot.ReadListBegin();
                for( int _i390 = 0; _i390 < _list389.Count; ++_i390)
                {
                  int _elem391;
                  _elem391 = iprot.ReadI32();
                  PlayersList.Add(_elem391);
                }
                iprot.ReadListEnd();
              }
              isset_PlayersList = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                // Entries are stored through the indexer, so a repeated key keeps its last bundle.
                // The loop still reads as many pairs as the wire count says.
                PlayersResources = new Dictionary<int, CardBundleModel>();
                TMap _map392 = iprot.ReadMapBegin();
                for( int _i393 = 0; _i393 < _map392.Count; ++_i393)
                {
                  int _key394;
                  CardBundleModel _val395;
                  _key394 = iprot.ReadI32();
                  _val395 = new CardBundleModel();
                  _val395.Read(iprot);
                  PlayersResources[_key394] = _val395;
                }
                iprot.ReadMapEnd();
              }
              isset_PlayersResources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              ChosenResources = new CardBundleModel();
              ChosenResources.Read(iprot);
              isset_ChosenResources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              SelectedPlayer = iprot.ReadI32();
              isset_SelectedPlayer = true;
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
      // The checks run in field order after the struct end. All of them throw the same
      // INVALID_DATA code, so the exception does not name the missing field.
      if (!isset_ResourcesToChoose)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_PlayersList)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_PlayersResources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_ChosenResources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_SelectedPlayer)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("ProgressCardMasterMerchant_GameActionState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "resourcesToChoose";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ResourcesToChoose);
      oprot.WriteFieldEnd();
      field.Name = "playersList";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header count comes from PlayersList.Count, so the list must stay unchanged while it
        // is written.
        oprot.WriteListBegin(new TList(TType.I32, PlayersList.Count));
        foreach (int _iter396 in PlayersList)
        {
          oprot.WriteI32(_iter396);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "playersResources";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The map header count comes from Count, and each key is followed directly by its bundle.
        // Keys must not change during the loop.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, PlayersResources.Count));
        foreach (int _iter397 in PlayersResources.Keys)
        {
          oprot.WriteI32(_iter397);
          PlayersResources[_iter397].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "chosenResources";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      ChosenResources.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "selectedPlayer";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SelectedPlayer);
      oprot.WriteFieldEnd();
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as ProgressCardMasterMerchant_GameActionState;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // The integers compare by value after boxing. The list and map compare by content through
      // TCollections, and the bundle compares through its own Equals.
      return System.Object.Equals(ResourcesToChoose, other.ResourcesToChoose)
        && TCollections.Equals(PlayersList, other.PlayersList)
        && TCollections.Equals(PlayersResources, other.PlayersResources)
        && System.Object.Equals(ChosenResources, other.ChosenResources)
        && System.Object.Equals(SelectedPlayer, other.SelectedPlayer);
    }

    public override int GetHashCode() {
      // For example, ResourcesToChoose 3 gives 3 after the first step, because 0*397 is 0 and an
      // int's hash is its value. Each later field multiplies the running value by 397 and XORs in
      // its own hash, wrapping on overflow.
      int hashcode = 0;
      hashcode = (hashcode * 397) ^ (ResourcesToChoose.GetHashCode());
      hashcode = (hashcode * 397) ^ ( TCollections.GetHashCode(PlayersList));
      hashcode = (hashcode * 397) ^ ( TCollections.GetHashCode(PlayersResources));
      hashcode = (hashcode * 397) ^ (ChosenResources.GetHashCode());
      hashcode = (hashcode * 397) ^ (SelectedPlayer.GetHashCode());
      return hashcode;
    }

    public override string ToString()
    {
      var __sb = new StringBuilder("ProgressCardMasterMerchant_GameActionState(");
      __sb.Append(", ResourcesToChoose: ");
      __sb.Append(ResourcesToChoose);
      __sb.Append(", PlayersList: ");
      // The list and map are appended through their own ToString, which gives type names rather
      // than contents.
      __sb.Append(PlayersList);
      __sb.Append(", PlayersResources: ");
      __sb.Append(PlayersResources);
      __sb.Append(", ChosenResources: ");
      __sb.Append(ChosenResources== null ? "<null>" : ChosenResources.ToString());
      __sb.Append(", SelectedPlayer: ");
      __sb.Append(SelectedPlayer);
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
