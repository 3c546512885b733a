using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Cyrevio.GameLogic.Model
{
  /// <summary>
  /// An object that contains the personal inventory of a player.
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class PlayerInventoryState : TAbstractBase, TBase {

    /// <summary>
    /// The amount of resources that the player owns.
    /// </summary>
    public CardBundleModel Resources;

    /// <summary>
    /// All game pieces the player owns.
    /// </summary>
    public List<PositionedGamePiece> GamePieces;

    /// <summary>
    /// All development cards the players owns.
    /// </summary>
    public List<GameCard> Cards;

    /// <summary>
    /// All development cards the player played.
    /// </summary>
    public List<GameCard> PlayedCards;

    /// <summary>
    /// Improvements of the city development
    /// </summary>
    public Dictionary<CityImprovementType, int> CityImprovements;

    /// <summary>
    /// Points for Defender of Cyrevio Expansion card
    /// </summary>
    public int? DefenderOfCyrevioPoints;

    /// <summary>
    /// Points for Island Expansion card
    /// </summary>
    public int? IslandPoints;

    public PlayerInventoryState() {
    }

    public PlayerInventoryState(CardBundleModel resources, List<PositionedGamePiece> gamePieces, List<GameCard> cards, List<GameCard> playedCards) : this() {
      this.Resources = resources;
      this.GamePieces = gamePieces;
      this.Cards = cards;
      this.PlayedCards = playedCards;
    }

    public static PlayerInventoryState CreateEmpty()
    {
      return new PlayerInventoryState
      {
            Resources = CardBundleModel.CreateEmpty(),
            GamePieces = new List<PositionedGamePiece>(),
          Cards = new List<GameCard>(),
          PlayedCards = new List<GameCard>(),
        };
    }

    public PlayerInventoryState Copy()
    {
      return Thrift.Utilities.Serializer.Clone(this);
    }
    
    public PlayerInventoryState CopyMeasured(ref int memoryConsumption)
    {
        return Thrift.Utilities.Serializer.Clone(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_resources = false;
      bool isset_gamePieces = false;
      bool isset_cards = false;
      bool isset_playedCards = false;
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
              this.Resources = new CardBundleModel();
              this.Resources.Read(iprot);
              isset_resources = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                this.GamePieces = new List<PositionedGamePiece>();
                TList _list28 = iprot.ReadListBegin();
                for( int _i29 = 0; _i29 < _list28.Count; ++_i29)
                {
                  PositionedGamePiece _elem30;
                  _elem30 = new PositionedGamePiece();
                  _elem30.Read(iprot);
                  this.GamePieces.Add(_elem30);
                }
                iprot.ReadListEnd();
              }
              isset_gamePieces = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                this.Cards = new List<GameCard>();
                TList _list31 = iprot.ReadListBegin();
                for( int _i32 = 0; _i32 < _list31.Count; ++_i32)
                {
                  GameCard _elem33;
                  _elem33 = new GameCard();
                  _elem33.Read(iprot);
                  this.Cards.Add(_elem33);
                }
                iprot.ReadListEnd();
              }
              isset_cards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                this.PlayedCards = new List<GameCard>();
                TList _list34 = iprot.ReadListBegin();
                for( int _i35 = 0; _i35 < _list34.Count; ++_i35)
                {
                  GameCard _elem36;
                  _elem36 = new GameCard();
                  _elem36.Read(iprot);
                  this.PlayedCards.Add(_elem36);
                }
                iprot.ReadListEnd();
              }
              isset_playedCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                this.CityImprovements = new Dictionary<CityImprovementType, int>();
                TMap _map37 = iprot.ReadMapBegin();
                for( int _i38 = 0; _i38 < _map37.Count; ++_i38)
                {
                  CityImprovementType _key39;
                  int _val40;
                  _key39 = (CityImprovementType)iprot.ReadI32();
                  _val40 = iprot.ReadI32();
                  this.CityImprovements[_key39] = _val40;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              this.DefenderOfCyrevioPoints = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              this.IslandPoints = iprot.ReadI32();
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
      if (!isset_resources)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_gamePieces)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_cards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_playedCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("PlayerInventoryState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "resources";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      this.Resources.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "gamePieces";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, this.GamePieces.Count));
        foreach (PositionedGamePiece _iter41 in this.GamePieces)
        {
          _iter41.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, this.Cards.Count));
        foreach (GameCard _iter42 in this.Cards)
        {
          _iter42.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "playedCards";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, this.PlayedCards.Count));
        foreach (GameCard _iter43 in this.PlayedCards)
        {
          _iter43.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      if (CityImprovements != null) {
        field.Name = "cityImprovements";
        field.Type = TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, this.CityImprovements.Count));
          foreach (CityImprovementType _iter44 in this.CityImprovements.Keys)
          {
            oprot.WriteI32((int)_iter44);
            oprot.WriteI32(this.CityImprovements[_iter44]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (DefenderOfCyrevioPoints != null)
      {
        field.Name = "defenderOfCyrevioPoints";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)this.DefenderOfCyrevioPoints);
        oprot.WriteFieldEnd();
      }
      if (IslandPoints != null)
      {
        field.Name = "islandPoints";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)this.IslandPoints);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var another = that as PlayerInventoryState;
      if (another == null)
        return false;
      if (ReferenceEquals(this, another))
        return true;
      return System.Object.Equals(Resources, another.Resources)
        && TCollections.Equals(GamePieces, another.GamePieces)
        && TCollections.Equals(Cards, another.Cards)
        && TCollections.Equals(PlayedCards, another.PlayedCards)
        && TCollections.Equals(CityImprovements, another.CityImprovements)
        && System.Object.Equals(DefenderOfCyrevioPoints, another.DefenderOfCyrevioPoints)
        && System.Object.Equals(IslandPoints, another.IslandPoints);
    }

    public override int GetHashCode() {
      int hash = 0;
        hash = (hash * 397) ^ (Resources.GetHashCode());
        hash = (hash * 397) ^ (TCollections.GetHashCode(GamePieces));
        hash = (hash * 397) ^ (TCollections.GetHashCode(Cards));
        hash = (hash * 397) ^ (TCollections.GetHashCode(PlayedCards));
        hash = (hash * 397) ^ ((CityImprovements == null) ? 0 : TCollections.GetHashCode(CityImprovements));
        hash = (hash * 397) ^ (DefenderOfCyrevioPoints == null ? 0 : DefenderOfCyrevioPoints.GetHashCode());
        hash = (hash * 397) ^ (IslandPoints == null ? 0 : IslandPoints.GetHashCode());
      return hash;
    }

    public override string ToString() {
      var __sb = new StringBuilder("PlayerInventoryState(");
      __sb.Append(", Resources: "); __sb.Append(this.Resources== null ? "<null>" : Resources.ToString());
      __sb.Append(", GamePieces: "); __sb.Append(GamePieces);
      __sb.Append(", Cards: "); __sb.Append(Cards);
      __sb.Append(", PlayedCards: "); __sb.Append(PlayedCards);
      if (CityImprovements != null) {
        __sb.Append(", CityImprovements: "); __sb.Append(CityImprovements);
      }
      if (DefenderOfCyrevioPoints != null) {
        __sb.Append(", DefenderOfCyrevioPoints: "); __sb.Append(DefenderOfCyrevioPoints);
      }
      if (IslandPoints != null) {
        __sb.Append(", IslandPoints: "); __sb.Append(IslandPoints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }

}
