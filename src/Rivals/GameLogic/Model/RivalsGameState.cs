using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
using Thrift.Utilities;
namespace Rivals.GameLogic.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class RivalsGameState : TAbstractBase, TBase
  {
    public Dictionary<StackType, RivalsCardStack> BuildStacks;
    public List<RivalsCardStack> DrawStacks;
    public List<RivalsPlayerState> PlayerState;
    public RivalsBoardState BoardState;
    public RivalsMatchState MatchState;
    public RivalsCardStack EventStack;
    public RivalsCardStack ScenarioEventCards;
    public RivalsIntermediateState IntermediateState;

    public RivalsCardStack DiscardStack;

    //Amount of base cards 
    public int DrawStacksAmountBase;
    public int DrawStacksAmountTheme1;
    public int DrawStacksAmountTheme2;
    public int DrawStacksAmountTheme3;

    public bool UseMoonCards;
    public bool UseThemeGameVictoryPoints;

    public Dictionary<RivalsCardIds, RivalsCardStack> OpenBuildStacks;

    public RivalsGameState() {
    }

    public RivalsGameState(Dictionary<StackType, RivalsCardStack> BuildStacks, List<RivalsCardStack> drawStacks, List<RivalsPlayerState> playerState, RivalsBoardState boardState, RivalsMatchState matchState, RivalsCardStack eventStack, RivalsCardStack scenarioEventCards, RivalsIntermediateState intermediateState, int drawStacksAmountBase, int drawStacksAmountTheme1, int drawStacksAmountTheme2, int drawStacksAmountTheme3, bool useMoonCards, bool useThemeGameVictoryPoints) : this() {
      this.BuildStacks = BuildStacks;
      this.DrawStacks = drawStacks;
      this.PlayerState = playerState;
      this.BoardState = boardState;
      this.MatchState = matchState;
      this.EventStack = eventStack;
      this.ScenarioEventCards = scenarioEventCards;
      this.IntermediateState = intermediateState;
      this.DrawStacksAmountBase = drawStacksAmountBase;
      this.DrawStacksAmountTheme1 = drawStacksAmountTheme1;
      this.DrawStacksAmountTheme2 = drawStacksAmountTheme2;
      this.DrawStacksAmountTheme3 = drawStacksAmountTheme3;
      this.UseMoonCards = useMoonCards;
      this.UseThemeGameVictoryPoints = useThemeGameVictoryPoints;
    }

    public RivalsGameCardState DrawCardOfDrawStack(int stackNumber)
    {
      var card = DrawStacks[stackNumber].Cards[0];
      DrawStacks[stackNumber].Cards.RemoveAt(0);
      return card;
    }

    public RivalsGameCardState DrawCardOfBuildStack(StackType stackType)
    {
      var card = BuildStacks[stackType].Cards[0];
      BuildStacks[stackType].Cards.RemoveAt(0);
      return card;
    }

    public List<RivalsGameCardState> DrawCardsFromStack(int stackNumber, int cardCount)
    {
      var list = new List<RivalsGameCardState>();
      for (int i = 0; i < cardCount; i++)
      {
        list.Add(DrawCardOfDrawStack(stackNumber));
      }
      return list;
    }

    public List<RivalsGameCardState> DrawTestHandFromStack(int stackNumber, int cardCount)
    {
      var list = new List<RivalsGameCardState>();
      for (int i = 0; i < cardCount; i++)
      {
        RivalsGameCardState cardState = DrawCardOfDrawStack(stackNumber);
        cardState.CardData.ThemeCardDefinition = ThemeCardDefinition.CreateCard(RivalsCardIds.ParishHall, RivalsThemeSetTypes.BasicSet);
        list.Add(cardState);
      }
      return list;
    }

    public List<ThemeCardDefinition> DrawCardsFromBuildStack(StackType stackType, int cardCount)
    {
      var list = new List<ThemeCardDefinition>();
      for (int i = 0; i < cardCount; i++)
      {
        list.Add(DrawCardOfBuildStack(stackType).CardData.ThemeCardDefinition);
      }
      return list;
    }

    public List<ThemeCardDefinition> GetCardDefinitionsFromBuildStack(StackType stackType, int cardCount)
    {
      var list = new List<ThemeCardDefinition>();
      var cards = BuildStacks[stackType].Cards.GetRange(0, cardCount);
      foreach (var card in cards)
      {
        list.Add(card.CardData.ThemeCardDefinition);
      }
      return list;
    }

    public List<RivalsGameCardState> GetCardFromBuildStack(StackType stackType, int cardCount)
    {
      return BuildStacks[stackType].Cards.GetRange(0, cardCount);
    }

    public void RemoveCardFromStack(StackType stackType, int cardCount)
    {
      BuildStacks[stackType].Cards.RemoveRange(0, cardCount);
    }

    public int GetPossibleDrawStackIndexForCard(RivalsCardData cardData)
    {
      RivalsThemeSetTypes themeForCard = cardData.ThemeCardDefinition.ThemeSet;

      for (int i = 0; i < DrawStacks.Count; i++)
      {
        if (DrawStacks[i].ThemeSet == themeForCard)
        {
          return i;
        }
      }
      return -1;
    }

    public RivalsPrincipalityState GetPrincipalityStateForPlayer(int playerID)
    {
      return BoardState.Principalities[playerID];
    }

    public RivalsPrincipalityState GetPrincipalityStateForOtherPlayer(int playerID)
    {
      var index = playerID == 0 ? 1 : 0;
      return BoardState.Principalities[index];
    }

    public RivalsPrincipalityState GetPrincipalityStateForLocalPlayer()
    {
      int playerNumber = Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index;
      var state = BoardState.Principalities[playerNumber];
      return state;
    }

    public RivalsPrincipalityState GetPrincipalityStateForAI()
    {
      int index = Common.Net.CommonNetworking.Instance.LocalPlayer.Details.Index == 0 ? 1 : 0;
      var state = BoardState.Principalities[index];
      return state;
    }

    public static RivalsGameState CreateEmpty()
    {
      return new RivalsGameState()
      {
          BuildStacks = new Dictionary<StackType, RivalsCardStack>(),
          DrawStacks = new List<RivalsCardStack>(),
          PlayerState = new List<RivalsPlayerState>(),
          BoardState = RivalsBoardState.CreateEmpty(),
          MatchState = RivalsMatchState.CreateEmpty(),
          EventStack = RivalsCardStack.CreateEmpty(),
          ScenarioEventCards =  RivalsCardStack.CreateEmpty(),
          IntermediateState = RivalsIntermediateState.CreateEmpty()
      };      
    }

    public RivalsGameState Copy()
    {
      return Serializer.Clone<RivalsGameState>(this);
    }

    public RivalsGameState CopyMeasured(ref int memoryConsumption)
    {
      return Serializer.Clone<RivalsGameState>(this, ref memoryConsumption);
    }

    public void Read (TProtocol iprot)
    {
      bool isset_BuildStacks = false;
      bool isset_DrawStacks = false;
      bool isset_PlayerState = false;
      bool isset_BoardState = false;
      bool isset_MatchState = false;
      bool isset_EventStack = false;
      bool isset_ScenarioEventCards = false;
      bool isset_IntermediateState = false;
      bool isset_DrawStacksAmountBase = false;
      bool isset_DrawStacksAmountTheme1 = false;
      bool isset_DrawStacksAmountTheme2 = false;
      bool isset_DrawStacksAmountTheme3 = false;
      bool isset_UseMoonCards = false;
      bool isset_UseThemeGameVictoryPoints = false;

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
                BuildStacks = new Dictionary<StackType, RivalsCardStack>();
                TMap _map10 = iprot.ReadMapBegin();
                for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
                {
                  StackType _key12;
                  RivalsCardStack _val13;
                  _key12 = ((StackType)iprot.ReadI32());
                  _val13 = new RivalsCardStack();
                  _val13.Read(iprot);
                  BuildStacks[_key12] = _val13;
                }
                iprot.ReadMapEnd();
              }
              isset_BuildStacks = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                DrawStacks = new List<RivalsCardStack>();
                TList _list14 = iprot.ReadListBegin();
                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                {
                  RivalsCardStack _elem16;
                  _elem16 = new RivalsCardStack();
                  _elem16.Read(iprot);
                  DrawStacks.Add(_elem16);
                }
                iprot.ReadListEnd();
              }
              isset_DrawStacks = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                PlayerState = new List<RivalsPlayerState>();
                TList _list17 = iprot.ReadListBegin();
                for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                {
                  RivalsPlayerState _elem19;
                  _elem19 = new RivalsPlayerState();
                  _elem19.Read(iprot);
                  PlayerState.Add(_elem19);
                }
                iprot.ReadListEnd();
              }
              isset_PlayerState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              BoardState = new RivalsBoardState();
              BoardState.Read(iprot);
              isset_BoardState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              MatchState = new RivalsMatchState();
              MatchState.Read(iprot);
              isset_MatchState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              EventStack = new RivalsCardStack();
              EventStack.Read(iprot);
              isset_EventStack = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              ScenarioEventCards = new RivalsCardStack();
              ScenarioEventCards.Read(iprot);
              isset_ScenarioEventCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              IntermediateState = new RivalsIntermediateState();
              IntermediateState.Read(iprot);
              isset_IntermediateState = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              DiscardStack = new RivalsCardStack();
              DiscardStack.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              DrawStacksAmountBase = iprot.ReadI32();
              isset_DrawStacksAmountBase = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              DrawStacksAmountTheme1 = iprot.ReadI32();
              isset_DrawStacksAmountTheme1 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              DrawStacksAmountTheme2 = iprot.ReadI32();
              isset_DrawStacksAmountTheme2 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              DrawStacksAmountTheme3 = iprot.ReadI32();
              isset_DrawStacksAmountTheme3 = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Bool) {
              UseMoonCards = iprot.ReadBool();
              isset_UseMoonCards = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Bool) {
              UseThemeGameVictoryPoints = iprot.ReadBool();
              isset_UseThemeGameVictoryPoints = true;
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Map) {
              {
                OpenBuildStacks = new Dictionary<RivalsCardIds, RivalsCardStack>();
                TMap _map23 = iprot.ReadMapBegin();
                for( int _i24 = 0; _i24 < _map23.Count; ++_i24)
                {
                  RivalsCardIds _key25;
                  RivalsCardStack _val26;
                  _key25 = ((RivalsCardIds)iprot.ReadI32());
                  _val26 = new RivalsCardStack();
                  _val26.Read(iprot);
                  OpenBuildStacks[_key25] = _val26;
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
      if (!isset_BuildStacks)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_DrawStacks)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_PlayerState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_BoardState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_MatchState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_EventStack)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_ScenarioEventCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_IntermediateState)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_DrawStacksAmountBase)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_DrawStacksAmountTheme1)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_DrawStacksAmountTheme2)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_DrawStacksAmountTheme3)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_UseMoonCards)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
      if (!isset_UseThemeGameVictoryPoints)
        throw new TProtocolException(TProtocolException.INVALID_DATA);
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RivalsGameState");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      field.Name = "BuildStacks";
      field.Type = TType.Map;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, BuildStacks.Count));
        foreach (StackType _iter27 in BuildStacks.Keys)
        {
          oprot.WriteI32((int)_iter27);
          BuildStacks[_iter27].Write(oprot);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "drawStacks";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, DrawStacks.Count));
        foreach (RivalsCardStack _iter28 in DrawStacks)
        {
          _iter28.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "playerState";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, PlayerState.Count));
        foreach (RivalsPlayerState _iter29 in PlayerState)
        {
          _iter29.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
      field.Name = "boardState";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      BoardState.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "matchState";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      MatchState.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "eventStack";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      EventStack.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "scenarioEventCards";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      ScenarioEventCards.Write(oprot);
      oprot.WriteFieldEnd();
      field.Name = "intermediateState";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      IntermediateState.Write(oprot);
      oprot.WriteFieldEnd();
      if (DiscardStack != null) {
        field.Name = "discardStack";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        DiscardStack.Write(oprot);
        oprot.WriteFieldEnd();
      }
      field.Name = "drawStacksAmountBase";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DrawStacksAmountBase);
      oprot.WriteFieldEnd();
      field.Name = "drawStacksAmountTheme1";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DrawStacksAmountTheme1);
      oprot.WriteFieldEnd();
      field.Name = "drawStacksAmountTheme2";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DrawStacksAmountTheme2);
      oprot.WriteFieldEnd();
      field.Name = "drawStacksAmountTheme3";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DrawStacksAmountTheme3);
      oprot.WriteFieldEnd();
      field.Name = "useMoonCards";
      field.Type = TType.Bool;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(UseMoonCards);
      oprot.WriteFieldEnd();
      field.Name = "useThemeGameVictoryPoints";
      field.Type = TType.Bool;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(UseThemeGameVictoryPoints);
      oprot.WriteFieldEnd();
      if (OpenBuildStacks != null) {
        field.Name = "openBuildStacks";
        field.Type = TType.Map;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, OpenBuildStacks.Count));
          foreach (RivalsCardIds _iter30 in OpenBuildStacks.Keys)
          {
            oprot.WriteI32((int)_iter30);
            OpenBuildStacks[_iter30].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RivalsGameState;
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return TCollections.Equals(BuildStacks, other.BuildStacks)
        && TCollections.Equals(DrawStacks, other.DrawStacks)
        && TCollections.Equals(PlayerState, other.PlayerState)
        && System.Object.Equals(BoardState, other.BoardState)
        && System.Object.Equals(MatchState, other.MatchState)
        && System.Object.Equals(EventStack, other.EventStack)
        && System.Object.Equals(ScenarioEventCards, other.ScenarioEventCards)
        && System.Object.Equals(IntermediateState, other.IntermediateState)
        && System.Object.Equals(DiscardStack, other.DiscardStack)
        && System.Object.Equals(DrawStacksAmountBase, other.DrawStacksAmountBase)
        && System.Object.Equals(DrawStacksAmountTheme1, other.DrawStacksAmountTheme1)
        && System.Object.Equals(DrawStacksAmountTheme2, other.DrawStacksAmountTheme2)
        && System.Object.Equals(DrawStacksAmountTheme3, other.DrawStacksAmountTheme3)
        && System.Object.Equals(UseMoonCards, other.UseMoonCards)
        && System.Object.Equals(UseThemeGameVictoryPoints, other.UseThemeGameVictoryPoints)
        && TCollections.Equals(OpenBuildStacks, other.OpenBuildStacks);
    }

    public override int GetHashCode() {
      unchecked {
        int hash = 0;
        hash = (hash * 397) ^ TCollections.GetHashCode(BuildStacks);
        hash = (hash * 397) ^ TCollections.GetHashCode(DrawStacks);
        hash = (hash * 397) ^ TCollections.GetHashCode(PlayerState);
        hash = (hash * 397) ^ BoardState.GetHashCode();
        hash = (hash * 397) ^ MatchState.GetHashCode();
        hash = (hash * 397) ^ EventStack.GetHashCode();
        hash = (hash * 397) ^ ScenarioEventCards.GetHashCode();
        hash = (hash * 397) ^ IntermediateState.GetHashCode();
        hash = (hash * 397) ^ (DiscardStack == null ? 0 : DiscardStack.GetHashCode());
        hash = (hash * 397) ^ DrawStacksAmountBase.GetHashCode();
        hash = (hash * 397) ^ DrawStacksAmountTheme1.GetHashCode();
        hash = (hash * 397) ^ DrawStacksAmountTheme2.GetHashCode();
        hash = (hash * 397) ^ DrawStacksAmountTheme3.GetHashCode();
        hash = (hash * 397) ^ UseMoonCards.GetHashCode();
        hash = (hash * 397) ^ UseThemeGameVictoryPoints.GetHashCode();
        hash = (hash * 397) ^ (OpenBuildStacks == null ? 0 : TCollections.GetHashCode(OpenBuildStacks));
        return hash;
      }
    }

    public override string ToString() {
      var __sb = new StringBuilder("RivalsGameState(");
      __sb.Append(", BuildStacks: ");
      __sb.Append(BuildStacks);
      __sb.Append(", DrawStacks: ");
      __sb.Append(DrawStacks);
      __sb.Append(", PlayerState: ");
      __sb.Append(PlayerState);
      __sb.Append(", BoardState: ");
      __sb.Append(BoardState== null ? "<null>" : BoardState.ToString());
      __sb.Append(", MatchState: ");
      __sb.Append(MatchState== null ? "<null>" : MatchState.ToString());
      __sb.Append(", EventStack: ");
      __sb.Append(EventStack== null ? "<null>" : EventStack.ToString());
      __sb.Append(", ScenarioEventCards: ");
      __sb.Append(ScenarioEventCards== null ? "<null>" : ScenarioEventCards.ToString());
      __sb.Append(", IntermediateState: ");
      __sb.Append(IntermediateState);
      if (DiscardStack != null) {
        __sb.Append(", DiscardStack: ");
        __sb.Append(DiscardStack== null ? "<null>" : DiscardStack.ToString());
      }
      __sb.Append(", DrawStacksAmountBase: ");
      __sb.Append(DrawStacksAmountBase);
      __sb.Append(", DrawStacksAmountTheme1: ");
      __sb.Append(DrawStacksAmountTheme1);
      __sb.Append(", DrawStacksAmountTheme2: ");
      __sb.Append(DrawStacksAmountTheme2);
      __sb.Append(", DrawStacksAmountTheme3: ");
      __sb.Append(DrawStacksAmountTheme3);
      __sb.Append(", UseMoonCards: ");
      __sb.Append(UseMoonCards);
      __sb.Append(", UseThemeGameVictoryPoints: ");
      __sb.Append(UseThemeGameVictoryPoints);
      if (OpenBuildStacks != null) {
        __sb.Append(", OpenBuildStacks: ");
        __sb.Append(OpenBuildStacks);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
